using System;
using System.Collections.Generic;
using Xunit;

// The train game's message bus: posting reaches every listener in order, a removed listener no longer hears it,
// and a listener of the wrong argument type is refused.
public class MessengerTests
{
	[Fact]
	public void PostedMessageReachesListenersInOrderUntilRemoved()
	{
		Messenger.removeAllListeners();
		List<string> heard = new List<string>();
		OnMessageDelegate<float> first = speed => heard.Add("first " + speed);
		OnMessageDelegate<float> second = speed => heard.Add("second " + speed);
		Messenger<float>.addListener(MessageType.ChangeTargetTrainSpeed, first);
		Messenger<float>.addListener(MessageType.ChangeTargetTrainSpeed, second);
		Messenger<float>.postMessage(MessageType.ChangeTargetTrainSpeed, 0.5f);
		Messenger<float>.removeListener(MessageType.ChangeTargetTrainSpeed, first);
		Messenger<float>.postMessage(MessageType.ChangeTargetTrainSpeed, 1f);
		Assert.Equal(new[] { "first 0.5", "second 0.5", "second 1" }, heard);
	}

	[Fact]
	public void ListenerWithWrongArgumentTypeIsRefused()
	{
		Messenger.removeAllListeners();
		Messenger<float>.addListener(MessageType.StopAtTime, t => { });
		Assert.Throws<InvalidCastException>(() => Messenger.addListener(MessageType.StopAtTime, () => { }));
		Assert.Throws<InvalidCastException>(() => Messenger<bool>.addListener(MessageType.StopAtTime, b => { }));
	}
}
