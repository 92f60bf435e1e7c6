/*
 * Lists target devices; Unknown comes first, so it is the default value.
 */
using UnityEngine;

public enum Platform{ 

  Unknown,
  iPad,
  iPhone,
  Android,
  Win8
}
