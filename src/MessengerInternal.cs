using System;
using System.Collections.Generic;
using UnityEngine;

//============================================================================
// Messaging system, forked from http://wiki.unity3d.com/index.php/CSharpMessenger_Extended
// Idea is to decouple systems as much as possible by communicating via messages.
//
// Internal, shared by strongly typed Messenger and Messenger<T>
//============================================================================
/// <summary>
/// Internal messenger. This is used by both Messenger and Messenger<T> to hold
/// message names to send and their delegates.
/// </summary>
static internal class MessengerInternal { 
	/// <summary>
	/// One table is shared by all Messenger variants and keyed only by message type. Each type must
	/// therefore keep one handler signature, or the cast in addListener throws
	/// InvalidCastException.
	/// </summary>
	static public Dictionary<MessageType, Delegate> eventTable = new Dictionary<MessageType, Delegate>();
	
	static public void onAddListener(MessageType messageType, Delegate listenerBeingAdded) {
		if (!eventTable.ContainsKey(messageType)) {
			// The null placeholder lets the caller's += read the entry. Combining null with a
			// handler yields just that handler.
			eventTable.Add(messageType, null );
		}
	}
	
	/// <summary>
	/// Called by Messenger<T>.removeListener(...) to check for empty entries.
	/// </summary>
	/// <param name="messageType"></param>
	static public void onRemoveListener(MessageType messageType) {
		// Drops the key once its last handler is gone. It throws if the key is absent, so callers
		// check ContainsKey first.
		if (eventTable[messageType] == null) {
			eventTable.Remove(messageType);
		}
	}
	
	/// <summary>
	/// Clears the event table. 
	/// </summary>
	static public void Clear() {
		eventTable.Clear();
	}
}
