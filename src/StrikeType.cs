/// <summary>
/// Knock-back kind a unit deals (ActorData.strick.sType); the rows give the other kinds by number.
/// </summary>
public enum StrikeType
{
    None
}
