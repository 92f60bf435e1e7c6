/*
 * Names which mouse button an input uses, or none at all.
 */
using UnityEngine;

public enum ButtonType {
  
  leftMouse,
  rightMouse,
  none
}
