/// <summary>
/// Receives the arguments a csSensor notifies.
/// </summary>
public abstract class csListener : csComponent {

	public abstract void
	UpdateListener(object[] _arguments);
}
