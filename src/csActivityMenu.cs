/// <summary>
/// The main menu screen.
/// </summary>
public class csActivityMenu : csActivity
{
    public override string GetName()
    {
        return "activityMenu";
    }

    public override void UpdateUI(object[] _arguments)
    {
    }
}
