using UnityEngine;

public class Dialog : MonoBehaviour
{
	SoundManager Sound;
	// Start is called before the first frame update
	void Start()
	{
		Sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
	}
	public virtual void PressedOK()
	{
		PressedClose();
	}
	public virtual void PressedNo()
	{
		PressedClose();
	}
	/// <summary>
	/// OK and No both close by default; subclasses override them to add behaviour.
	/// </summary>
	public virtual void PressedClose()
	{
		Sound.Close();
		gameObject.SetActive(false);
	}
}
