/*
 * Lists the three horizontal alignments a credits line can take.
 */
using UnityEngine;

public enum CreditsAnchor{
  left,
  center,
  right
}
