/*
 * Holds build-wide settings: an identifier, in-app purchase product IDs, and feature switches that
 * default to false. Per-product ownership flags are static and writable, so other code can change
 * them at run time.
 */
using UnityEngine;

public class Config {

	public const string A_ID = "A0042";
	
	// In app purchase ID
	public const string _PIPPIUPGRADE		= "se.zenvotia.CreativeCorner.pippiUpgrade";
	public const string _PETTSONUPGRADE	= "se.zenvotia.CreativeCorner.pettsonUpgrade";
	public const string _MAMMAMUUPGRADE	= "se.zenvotia.CreativeCorner.mammamuUpgrade";
	public const string _STREETARTUPGRADE	= "se.zenvotia.CreativeCorner.streetartUpgrade";
	public const string _BRUSHESUPGRADE = "se.zenvotia.CreativeCorner.brushesUpgrade";
	
	// Version Base
	public static bool INAPPPURCHASE;
	public static bool CROSSPROMOTION;
	public static bool COMMUNITY;
	public static bool PICTURESAVING;
	
	// Products
    public static bool OWNSPIPPI    = true;
    public static bool OWNSPETTSON  = true;
    public static bool OWNSMAMMAMU  = false;
    public static bool OWNSBRUSHES  = false;
    public static bool OWNSSTREETART = true;
	
	
}
