/*
 * Touch priority ranks, from Default at 1 up to HighestPriority at 5.
 */
using UnityEngine;

enum TouchPriority {
	Default             = 1,
	ScreenWideEvents    = 2,
	TrainControls       = 3,
	GUIControls         = 4,
	HighestPriority     = 5
}
