/*
 * Drives the profile screen. On start it shows a loading indicator and asks the server, over
 * UDPConnection, for the player's profile. pasterDataResponse fills profileModel from the reply
 * and hands it to the ProfileCompoment on ProfileUI. The change-password popup and the phone,
 * email and birthday edit popups come from GameUIInstance prefabs, and each wires its btn2 confirm
 * button to a Submit method that reads the dialog's inputs and sends a request. Password and field
 * edits both use UPDATE_USER_INFO, so their replies share one branch that shows the server message
 * and destroys the password popup if it is open. Parsing runs in Task.Run, and UI work is queued
 * back to the main thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BeardedManStudios.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ProfileControll : BaseGameController 
{
	[SerializeField]private GameObject ProfileUI;
	/// <summary>
	/// Holds the one change-password popup on screen. SelectPopupChangePassword destroys any
	/// earlier copy before creating a new one, and an UPDATE_USER_INFO reply destroys it.
	/// </summary>
	private GameObject popupChanegePass;
	/// <summary>
	/// Filled from the GET_USER_INFO reply on a worker thread, then read by LoadProfileUI on the
	/// main thread.
	/// </summary>
	ProfileModel profileModel = new ProfileModel();

	protected override void Start () 
	{
		base.Start ();
		StartCoroutine (LoadProfile ());
	}
	
	protected override void Update () 
	{
		base.Update ();
	}
	
	IEnumerator LoadProfileUI()
	{
		// Started through the main-thread queue in pasterDataResponse, after PasterDataInGame has
		// filled profileModel.
		ProfileUI.GetComponent<ProfileCompoment> ().setDataProfile (profileModel);
		yield return true;
	}

	IEnumerator LoadProfile()
	{
		showProgressLoading ("Đang tải dữ liệu...");
		// The short wait lets the loading indicator appear before the request goes out; the reply
		// is handled later in pasterDataResponse.
		yield return new WaitForSeconds(0.1f);
		UDPConnection.getInstance().sendRequest (RequestDataModel.GetProfile (myPlayer.Uid));
		GlobalData.TopCell = null;
	}
	public void SelectPopupChangePassword()
	{
		GameUIInstance.InitInstance ();
		// Destroying the previous popup keeps a single instance, so popupChanegePass refers to the
		// one now on screen.
		if (popupChanegePass != null) 
		{
			Destroy (popupChanegePass);
		}
		popupChanegePass = Instantiate (GameUIInstance.GetPopupChangePassword ()) as GameObject;
		popupChanegePass.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);

		var _btnConfirm  = popupChanegePass.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager>().btn2.GetComponent<Button>();
		// btn2 is the dialog's confirm button. The lambda reads the field at click time, so it
		// submits whichever popup popupChanegePass refers to when clicked.
		_btnConfirm.onClick.AddListener (() => {
			SubmitPassword(popupChanegePass);
		});
	}

	public void SubmitPassword(GameObject popupChanegePass)
	{
		// All three texts come from the ChangePassController on the popup's dialog.
		string _passOld = popupChanegePass.GetComponent<CanvasManager> ().Dialog.GetComponent<ChangePassController>().TxtPassOld.text;
		string _passNew = popupChanegePass.GetComponent<CanvasManager> ().Dialog.GetComponent<ChangePassController>().TxtPassNew.text;
		string _reNewPass = popupChanegePass.GetComponent<CanvasManager> ().Dialog.GetComponent<ChangePassController>().TxtRePass.text;
		// Checks run in order: empty old password, empty new password, then a retype that differs.
		// The first failure shows a notification and returns without sending. Example: old "a",
		// new "b", retype "B" passes the first two checks and fails the third, since Equals
		// compares case-sensitively.
		if (_passOld.Length == 0) 
		{
			GameUIInstance.InitInstance ();
			GameObject pNotification = Instantiate (GameUIInstance.GetNotificationOutGame ()) as GameObject;
			pNotification.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().setNotificationText ("Mật khẩu cũ không được để trống");
			pNotification.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
			return;
		} 
		else if (_passNew.Length == 0) 
		{
			GameUIInstance.InitInstance ();
			GameObject pNotification = Instantiate (GameUIInstance.GetNotificationOutGame ()) as GameObject;
			pNotification.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().setNotificationText ("Mật khẩu không được để trống");
			pNotification.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
			return;
		}
		else if(_reNewPass.Equals(_passNew) == false)
		{
			GameUIInstance.InitInstance ();
			GameObject pNotification = Instantiate (GameUIInstance.GetNotificationOutGame ()) as GameObject;
			pNotification.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().setNotificationText ("Mật khẩu không giống nhau");
			pNotification.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
			return;
		}


		// Only input that passed all three checks gets here; the progress indicator is shown
		// before sending.
		showProgressLoading ("Đổi Mk...");
		UDPConnection.getInstance().sendRequest (GetChangePass(_passOld, _passNew));
	}

	public static JSONObject GetChangePass(string oldPass, string newPass)
	{
		// The request holds the message id, the current password under "password" and the new one
		// under "new_password".
		JSONObject jsonObject = new JSONObject (JSONObject.Type.OBJECT);
		jsonObject.AddField ("mid", MessageID.UPDATE_USER_INFO);
		jsonObject.AddField ("password", oldPass);
		jsonObject.AddField ("new_password", newPass);
		return jsonObject;
	}

	/// <summary>
	/// Builds the profile update with the same mid 1123 as the password change, so its reply also
	/// goes through the 1123 branch. Only uid, email, mobile, birthday and sex go into the payload.
	/// fullName is accepted but not added.
	/// </summary>
	public static JSONObject GetChangeInfo(string fullName, string email, string phone, string birth,string sex)
	{
		JSONObject jsonObject = new JSONObject (JSONObject.Type.OBJECT);
		jsonObject.AddField ("mid", MessageID.UPDATE_USER_INFO);
		// Since the method is static, the uid comes from the shared myPlayer rather than from a
		// parameter.
		jsonObject.AddField ("uid", myPlayer.Uid);
		jsonObject.AddField ("email", email);
		jsonObject.AddField ("mobile", phone);
		jsonObject.AddField ("birthday", birth);
		jsonObject.AddField ("sex", sex);
		return jsonObject;
	}
	public void SelectEditPhone()
	{
		GameUIInstance.InitInstance ();
		// Phone, email and birthday edits all use this same edit-profile prefab and differ only in
		// the title, placeholder and note texts set below. These popups are not kept in a field,
		// so this class never destroys them.
		GameObject popupEdit = Instantiate (GameUIInstance.GetPopupEditProfile ()) as GameObject;
		popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
		popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<EditProfileController>().Tilet.text = "NHẬP SỐ ĐIỆN THOẠI";
		popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<EditProfileController>().Placeholder.text = "Nhập số điện thoại của bạn";
		popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<EditProfileController> ().Note.text = "Số điện thoại dùng để lấy lại mật khẩu và để xác nhận tài khoản khi nhận phần thưởng trong các sự kiện được WIN52 tổ chức ";

		var _btnConfirm  = popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager>().btn2.GetComponent<Button>();
		_btnConfirm.onClick.AddListener (() => {
			SubmitPhone(popupEdit);
		});
	}

	public void SubmitPhone(GameObject popupEditPhone)
	{
		// The typed number is sent as entered, with no checks. The other fields are refilled from
		// myPlayer because GetChangeInfo sends email, mobile, birthday and sex together.
		string _phone = popupEditPhone.GetComponent<CanvasManager> ().Dialog.GetComponent<EditProfileController>().Input.text;

		UDPConnection.getInstance().sendRequest (GetChangeInfo (myPlayer.UserName, myPlayer.EmailAdress, _phone, myPlayer.Birthday,myPlayer.Sex));
	}


	public void SelectEditEmail()
	{
		GameUIInstance.InitInstance ();
		GameObject popupEdit = Instantiate (GameUIInstance.GetPopupEditProfile ()) as GameObject;
		popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
		popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<EditProfileController>().Tilet.text = "NHẬP EMAIL";
		popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<EditProfileController>().Placeholder.text = "Nhập Email của bạn";
		popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<EditProfileController>().Note.text = "E-mail dùng để lấy lại mật khẩu và để xác nhận tài khoản khi nhận phần thưởng trong các sự kiện được WIN52 tổ chức";

		var _btnConfirm  = popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager>().btn2.GetComponent<Button>();
		_btnConfirm.onClick.AddListener (() => {
			SubmitEmial(popupEdit);
		});
	}

	public void SubmitEmial(GameObject popupEditEmail)
	{
		// As with the phone edit, only the email comes from the input; every other field is taken
		// from myPlayer.
		string email = popupEditEmail.GetComponent<CanvasManager> ().Dialog.GetComponent<EditProfileController>().Input.text;

		UDPConnection.getInstance().sendRequest (GetChangeInfo (myPlayer.UserName, email, myPlayer.PhoneNumber, myPlayer.Birthday,myPlayer.Sex));
	}

	public void SelectEditBirthday()
	{
		GameUIInstance.InitInstance ();
		GameObject popupEdit = Instantiate (GameUIInstance.GetPopupEditProfile ()) as GameObject;
		popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
		popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<EditProfileController>().Tilet.text = "NHẬP NGÀY SINH";
		popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<EditProfileController>().Placeholder.text = "Nhập ngày sinh của bạn";
		popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<EditProfileController>().Note.text = " ";

		var _btnConfirm  = popupEdit.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager>().btn2.GetComponent<Button>();
		_btnConfirm.onClick.AddListener (() => {
			SubmitBirthday(popupEdit);
		});
	}

	public void SubmitBirthday(GameObject popupEditBirthday)
	{
		// The birthday text is sent unparsed, in whatever format was typed.
		string _birthday = popupEditBirthday.GetComponent<CanvasManager> ().Dialog.GetComponent<EditProfileController>().Input.text;

		UDPConnection.getInstance().sendRequest (GetChangeInfo (myPlayer.UserName, myPlayer.EmailAdress, myPlayer.PhoneNumber, _birthday,myPlayer.Sex));
	}

	public override void pasterDataResponse (IDictionary response)
	{
		base.pasterDataResponse (response);
		// The base handling runs first. A reply without a code is ignored, and so is one with code
		// 0, so only a non-zero code reaches the switch on mid.
		if (response ["code"] == null) 
		{
			return;
		}
		string mid = response ["mid"].ToString ();
		int rCode = Convert.ToInt32 (response ["code"].ToString ());
		if (rCode == 0) 
		{
			return;
		}
		switch(int.Parse(mid))
		{
		case MessageID.GET_USER_INFO: 
			{
				// Parsing runs on a worker thread. The coroutine that touches ProfileUI is queued
				// back to the main thread, since Unity objects may only be used there.
				Task.Run (delegate()
					{
						profileModel.PasterDataInGame (response);
						UnityMainThreadDispatcher.Instance().Enqueue(()=>{
							StartCoroutine (LoadProfileUI());
						});
					});
				break;
			}
		case MessageID.UPDATE_USER_INFO: 
			{
				Task.Run (delegate()
					{
						// Password and field-edit replies both land here, so either one shows msg
						// and also destroys the password popup if one is open.
						string _msg = response ["msg"].ToString ();
						UnityMainThreadDispatcher.Instance().Enqueue(()=>{
							showNotificationmsg(_msg);
							if(popupChanegePass != null)
							{
								Destroy(popupChanegePass);
							}

						});
					});
				break;
			}
		}
	}
}
