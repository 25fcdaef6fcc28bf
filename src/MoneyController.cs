using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prepaid card top-up form; IdCard holds the selected card type and starts at 1.
/// </summary>
public class MoneyController : MonoBehaviour {

    [SerializeField]
    public InputField TxtSerial;

    [SerializeField]
    public InputField TxtPin;

    [SerializeField]
    public int IdCard = 1;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SelectTap(int type)
    {
        IdCard = type;
    }
}
