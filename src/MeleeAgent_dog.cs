/// <summary>
/// The dog: a melee enemy that scripted zombie clear-outs leave alive.
/// </summary>
public class MeleeAgent_dog : MeleeAgent
{
}
