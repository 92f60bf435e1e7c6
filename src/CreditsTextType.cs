/*
 * Lists the two kinds of credits text: h1 and p.
 */
using UnityEngine;

public enum CreditsTextType{
  h1,
  p
}
