using System.Collections;

/// <summary>
/// First scene: asks the server for the config, keeps it in appConfig, then opens the login scene.
/// </summary>
public class StartController : BaseGameController {

	protected override void Start ()
	{
		base.Start ();
		UDPConnection.getInstance ().sendRequest (RequestDataModel.GetConfig ());
	}

	public override void pasterDataResponse (IDictionary response)
	{
		base.pasterDataResponse (response);
		if (int.Parse (response ["mid"].ToString ()) == MessageID.LOAD_CONFIG && response ["code"].ToString () == "1") {
			appConfig.PasterDataConfig (response);
			goToScecen (ScreenName.LOGIN);
		}
	}
}
