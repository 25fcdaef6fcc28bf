/*
 * Holds three Inspector-assigned password input fields; Start and Update are empty, so it does
 * nothing itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ChangePassController : MonoBehaviour {

    [SerializeField]
    public InputField TxtPassOld;

    [SerializeField]
    public InputField TxtPassNew;

    [SerializeField]
    public InputField TxtRePass;


    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {

    }
}
