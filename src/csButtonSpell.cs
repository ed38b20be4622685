/// <summary>
/// A spell's button, shown while its spell is available.
/// </summary>
public class csButtonSpell : csComponent
{
    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
