/// <summary>
/// Holds one list entry: type, name, URL, ID, playing flag, time text.
/// </summary>
public class ListClass{
	public string ObjType;
	public string ObjName;
	public string ObjUrl;
	public int ObjID;
	public bool IsPlaying;
	public string SoundTimeStr;
	public ListClass(){
	}
}
