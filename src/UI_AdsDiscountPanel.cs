using UnityEngine;

/// <summary>
/// Ad discount offer; a level reload waits while one is open.
/// </summary>
public class UI_AdsDiscountPanel : MonoBehaviour
{
}
