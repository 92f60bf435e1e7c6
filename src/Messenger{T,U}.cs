using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is the Messenger class that allows for two parameters of types T and U to be passed to the handler.
/// </summary>
static public class Messenger<T, U> {
	static private Dictionary<MessageType, Delegate> eventTable = MessengerInternal.eventTable;
	
	/// <summary>
	/// Adds a listener for a message type that passes two parameters.
	/// </summary>
	/// <param name="messageType">Message type.</param>
	/// <param name="handler">Handler delegate method.</param>
	static public void addListener(MessageType messageType, OnMessageDelegate<T, U> handler) {
		MessengerInternal.onAddListener(messageType, handler);
		// The T, U pair must match every other use of this message type, or this cast throws.
		eventTable[messageType] = (OnMessageDelegate<T, U>)eventTable[messageType] + handler;
	}
	
	/// <summary>
	/// Removes a listener for a message type that passes two parameters.
	/// </summary>
	/// <param name="messageType">Message type.</param>
	/// <param name="handler">Handler delegate method.</param>
	static public void removeListener(MessageType messageType, OnMessageDelegate<T, U> handler) {	
		if (eventTable.ContainsKey(messageType)) {
			// Removing an unknown handler is harmless. The key disappears only when no handlers
			// remain.
			eventTable[messageType] = (OnMessageDelegate<T, U>)eventTable[messageType] - handler;
			MessengerInternal.onRemoveListener(messageType);
		} 
	}
	
	/// <summary>
	/// Posts an message with the specified messageType passing two parameters.
	/// Does nothing if no listeners are found for the message type.
	/// </summary>
	/// <param name="messageType">Message type.</param>
	/// <param name="arg1">First argument.</param>
	/// <param name="arg2">Second argument.</param>
	static public void postMessage(MessageType messageType, T arg1, U arg2) {
		Delegate result;
		if (eventTable.TryGetValue(messageType, out result)) {
			// Handlers registered with other parameter types make the as cast yield null, and the
			// post is dropped.
			OnMessageDelegate<T, U> callback = result as OnMessageDelegate<T, U>;
			
			if (callback != null) {
				// Handlers run in the order added, and an exception in one skips the rest.
				callback(arg1, arg2);
			} 
		} 
	}
}
