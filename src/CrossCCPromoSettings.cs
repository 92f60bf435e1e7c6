/*
 * Builds the promo page address, adding the running platform and system language.
 */
using UnityEngine;

public class CrossCCPromoSettings {

	public static string URL() { return "http://www.promo-host.example/ccpromo/?id=YOUR_APP_ID&p=" + Application.platform + "&l=" + Application.systemLanguage;}

}
