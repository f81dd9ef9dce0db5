using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The credits roll; TextManager writes the credits label into _TextCredit.
/// </summary>
public class CreditText : MonoBehaviour
{
    public Text _TextCredit;
}
