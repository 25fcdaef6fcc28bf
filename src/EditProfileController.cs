using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Holds the input, title, note and placeholder of the profile edit screen.
/// </summary>
public class EditProfileController : MonoBehaviour {

    [SerializeField]
    public InputField Input;

    [SerializeField]
    public Text Tilet;

    [SerializeField]
    public Text Note;

    [SerializeField]
    public Text Placeholder;

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
}
