/*
 * Lists the two colours credits text can be drawn in.
 */
using UnityEngine;

public enum CreditsColor{
  black,
  white
}
