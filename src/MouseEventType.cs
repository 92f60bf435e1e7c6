/// <summary>
/// Byte-backed mouse states, each paired with its negation, plus an invalid-trigger value.
/// </summary>
public enum MouseEventType: byte {  
  IsClicked = 0,
  IsNotClicked,
  IsHover,
  IsNotHover,
  IsDragged,
  IsNotDragged,
  IsNotValidTrigger
}
