/// <summary>
/// Phases of a train, from between stations through arriving, stopped and departing.
/// </summary>
public enum TrainState {
	Undefined,
	Inbetween,
	Arriving,
	Stopped,
	Departing
}
