using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// This is the Messenger class that allows for one parameter of type T to be passed to the handler.
/// </summary>
static public class Messenger<T> {
	static private Dictionary<MessageType, Delegate> eventTable = MessengerInternal.eventTable;
	
	/// <summary>
	/// Adds a listener for a message type that passes one parameter.
	/// </summary>
	/// <param name="messageType">Message type.</param>
	/// <param name="handler">Handler delegate method.</param>
	static public void addListener(MessageType messageType, OnMessageDelegate<T> handler) {
		MessengerInternal.onAddListener(messageType, handler);
		// An entry holding a delegate of another signature makes this cast throw
		// InvalidCastException.
		eventTable[messageType] = (OnMessageDelegate<T>)eventTable[messageType] + handler;
	}

	/// <summary>
	/// Removes a listener for a message type that passes one parameter.
	/// </summary>
	/// <param name="messageType">Message type.</param>
	/// <param name="handler">Handler delegate method.</param>
	static public void removeListener(MessageType messageType, OnMessageDelegate<T> handler) {	
		if (eventTable.ContainsKey(messageType)) {
			// Subtracting removes the last occurrence of the handler. The entry is deleted once it
			// becomes null.
			eventTable[messageType] = (OnMessageDelegate<T>)eventTable[messageType] - handler;
      MessengerInternal.onRemoveListener(messageType);
		} 
	}

	/// <summary>
	/// Posts an message with the specified messageType passing one parameter.
	/// Does nothing if no listeners are found for the message type.
	/// </summary>
	/// <param name="messageType">Message type.</param>
	/// <param name="arg1">First argument.</param>
	static public void postMessage(MessageType messageType, T arg1) {
		Delegate result;
		if (eventTable.TryGetValue(messageType, out result)) {
			// A mismatched T leaves callback null, so nothing runs and no error is raised.
			OnMessageDelegate<T> callback = result as OnMessageDelegate<T>;
			if (callback != null) {
				// Every handler receives the same arg1, synchronously and in the order added.
				callback(arg1);
			} 
		}
	}
}
