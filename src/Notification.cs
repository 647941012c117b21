/// <summary>
/// Carries a message name, the sending component and an optional payload, which the two-argument
/// constructor leaves null.
/// </summary>
public class Notification  {
	public string name;
	public UnityEngine.Component sender;
	public object data;
	
	public Notification(UnityEngine.Component aSender, string aName)    {
		sender = aSender;
		name = aName ;
		data = null;
	}

	public Notification(UnityEngine.Component aSender, string aName, object aData)    {
		sender = aSender;
		name = aName ;
		data = aData;
	}
	
}
