using System;
using System.Collections.Generic;

/// <summary>
/// This Messenger class offers methods to add/remove listeners and to
/// post messages without any parameters.
/// </summary>
static public class Messenger {
	static private Dictionary<MessageType, Delegate> eventTable = MessengerInternal.eventTable;
	
	/// <summary>
	/// Adds a listener for a message type.
	/// </summary>
	/// <param name="messageType">Message type.</param>
	/// <param name="handler">Handler delegate method.</param>
	static public void addListener(MessageType messageType, OnMessageDelegate handler) {
		MessengerInternal.onAddListener(messageType, handler);
		// Appends to the chain. Adding the same handler twice makes it run twice per post.
		eventTable[messageType] = (OnMessageDelegate)eventTable[messageType] + handler;
	}

	/// <summary>
	/// Removes a listener for a message type.
	/// </summary>
	/// <param name="messageType">Message type.</param>
	/// <param name="handler">Handler delegate method.</param>
	static public void removeListener(MessageType messageType, OnMessageDelegate handler) {	
		if (eventTable.ContainsKey(messageType)) {
			// Removes the last matching occurrence. A handler that was never added leaves the
			// chain unchanged.
			eventTable[messageType] = (OnMessageDelegate)eventTable[messageType] - handler;
			MessengerInternal.onRemoveListener(messageType);
		} 
	}

	/// <summary>
	/// Posts an message with the specified messageType. Does nothing if the messageType is unknown.
	/// </summary>
	/// <param name="messageType">Message type.</param>
	static public void postMessage(MessageType messageType) {
		Delegate d;
		if (eventTable.TryGetValue(messageType, out d)) {
			// If this type was registered with another signature, the as cast yields null and the
			// post is silently dropped.
			OnMessageDelegate callback = d as OnMessageDelegate;
			
			if (callback != null) {
				// Handlers run synchronously in the order they were added. An exception stops the
				// rest.
				callback();
			}
		} 
	}
	
	/// <summary>
	/// Clear the event table. Only call this when you know that you no longer need any event handlers.
	/// </summary>
	static public void removeAllListeners() {
		// This also empties the entries used by Messenger<T> and Messenger<T, U>.
		MessengerInternal.Clear();
	}
}
