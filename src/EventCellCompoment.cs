/*
 * Fills one event list cell from an EventModel: the comment and date texts and the Id field. Every
 * call also turns the ImgNew marker on.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgetsSamples;      

public class EventCellCompoment : MonoBehaviour
{ 
	
	[SerializeField]
	public GameObject ImgNew;
	[SerializeField]
	public Text TxtComment;
	[SerializeField]
	public Text TxtDate;
	[SerializeField]
	public int Id;
	
	
	void Start ()
	{

	}
	
	void Update ()
	{

	}

	public void setDataEvent(EventModel userData)
	{
		ImgNew.SetActive (true);
		TxtComment.text = userData.Comment;
		TxtDate.text = userData.Date;
		Id = userData.Id;
	}
}
