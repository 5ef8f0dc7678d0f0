/// <summary>
/// A flying enemy; it fights from the air with its skills (poison spit, sound attack).
/// </summary>
public class BotAgent_Fly : BotAgent
{
}
