using UnityEngine;

/// <summary>
/// Holds in-app product identifiers set in the Inspector; nothing else here.
/// </summary>
public class StoreKitGUIManager : MonoBehaviour
{
	/// <summary>
	/// The product identifiers.
	/// </summary>
	public string[] productIdentifiers;
}
