using UnityEngine.UI;

/// <summary>
/// The outcome screen shown after a knockout.
/// </summary>
public class csActivityOutcome : csActivity
{
    public Text _textHeader;
    public Text _textFooter;

    public override string GetName()
    {
        return "activityOutcome";
    }

    public override void UpdateUI(object[] _arguments)
    {
    }
}
