/*
 * Checks how SubSubject delivers one value to its subscribers. The test expects a default
 * subscriber to run on a thread-pool thread and a background one to run on a thread outside the
 * pool. A throwing subscriber's exception is expected to go to its own error action along with the
 * value. A disposed subscription should receive nothing further while the others keep receiving.
 */
using System.Collections.Concurrent;
using PrinterPosBlazor.Model.Common;
using Xunit;

namespace PrinterPosTests;

public class ModelTests
{
    [Fact]
    public async Task SubSubjectHandsValuesToLiveSubscribersAndTheirErrorsToTheirErrorAction()
    {
        var subject = new SubSubject<int>();
        var foreground = new ConcurrentQueue<(int Value, bool OnPool)>();
        var background = new ConcurrentQueue<(int Value, bool OnPool)>();
        var leaving = new ConcurrentQueue<int>();
        var errors = new ConcurrentQueue<(string Message, int Value)>();
        subject.Subscribe(v => foreground.Enqueue((v, Thread.CurrentThread.IsThreadPoolThread)));
        subject.Subscribe(v => background.Enqueue((v, Thread.CurrentThread.IsThreadPoolThread)), executeBackground: true);
        var subscription = subject.Subscribe(leaving.Enqueue);
        subject.Subscribe(v => throw new InvalidOperationException("fail " + v), subscriptionErrorAction: (e, v) => errors.Enqueue((e.Message, v)));

        subject.OnNext(1);
        await PrintServiceTests.WaitUntil(() => foreground.Count == 1 && background.Count == 1 && leaving.Count == 1 && errors.Count == 1);
        Assert.Equal((1, true), foreground.Single());
        Assert.Equal((1, false), background.Single());
        Assert.Equal(("fail 1", 1), errors.Single());

        // Disposing removes only this subscriber, so value 2 reaches the remaining three.
        subscription.Dispose();
        subject.OnNext(2);
        await PrintServiceTests.WaitUntil(() => foreground.Count == 2 && background.Count == 2 && errors.Count == 2);
        Assert.Equal([1], leaving);
    }
}
