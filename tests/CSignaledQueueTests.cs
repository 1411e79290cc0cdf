/*
 * Exercises CSignaledQueue, a first-in first-out queue whose event is set while items wait. It
 * covers a consumer thread woken by that event, peek and bulk take, exclusive mode refusing an
 * item already queued, an event shared between queues, and serialization, after which the event
 * has to be recreated by Initialize.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Telviro.Common.Base.Collections;
using Telviro.Common.Base.CoreUtils;
using Xunit;

namespace Telviro.Common.Base.Tests
{
    /// <summary>
    /// Testy kolejki ze zdarzeniem CSignaledQueue.
    /// </summary>
    public class CSignaledQueueTests
    {
        [Fact]
        public void ConsumerThreadTakesItemsInOrderThroughTheEvent()
        {
            CSignaledQueue oQueue = new CSignaledQueue( 4 );
            ISignaledQueue oSignaled = oQueue;
            ArrayList alTaken = new ArrayList();
            // The consumer stops after three items or after a five-second wait with no signal.
            // Each time it wakes it drains the queue, because one signal may cover several puts.
            Thread oConsumer = new Thread( () =>
            {
                while ( alTaken.Count < 3 && oSignaled.p_oEvent.WaitOne( 5000 ) )
                {
                    object oItem;
                    while ( ( oItem = oSignaled.GetObject() ) != null )
                    {
                        alTaken.Add( oItem );
                    }
                }
            } );
            oConsumer.Start();

            oQueue.PutObject( 1 );
            oQueue.PutObject( 2 );
            oQueue.PutObject( 3 );

            // The ten-second Join makes a stuck consumer fail the test instead of hanging it.
            // alTaken is read only after the thread has finished.
            Assert.True( oConsumer.Join( 10000 ) );
            Assert.Equal( new object[] { 1, 2, 3 }, alTaken.ToArray() );
            Assert.Equal( 0, oSignaled.p_nSize );
        }

        [Fact]
        public void PeekGetAllAndExclusiveModeKeepTheEventInStep()
        {
            // A capacity of zero is allowed, and an empty queue returns null from both GetObject
            // and PeekObject.
            CSignaledQueue oQueue = new CSignaledQueue( 0 );
            Assert.Null( oQueue.GetObject() );
            Assert.Null( oQueue.PeekObject() );

            // In exclusive mode a second "a" is refused while one is still queued: the size stays
            // 2 and no new signal is set. The earlier WaitOne(0) has already cleared the signal
            // left by the first puts.
            oQueue.p_bIsExclusiveModeEnabled = true;
            oQueue.PutObject( "a" );
            oQueue.PutObject( "b" );
            Assert.True( oQueue.p_oEvent.WaitOne( 0 ) );
            oQueue.PutObject( "a" );
            Assert.False( oQueue.p_oEvent.WaitOne( 0 ) );
            Assert.Equal( 2, oQueue.p_nSize );

            // PeekObject leaves "a" in place; GetObject then removes it and sets the event again
            // because "b" remains.
            Assert.Equal( "a", oQueue.PeekObject() );
            Assert.Equal( "a", oQueue.GetObject() );
            Assert.True( oQueue.p_oEvent.WaitOne( 0 ) );

            oQueue.PutObject( "c" );
            ArrayList alAll = new ArrayList { "old" };
            // GetAllObjects replaces the list contents with the queued items in put order, leaving
            // the queue empty and its event unset.
            oQueue.GetAllObjects( alAll );
            Assert.Equal( new object[] { "b", "c" }, alAll.ToArray() );
            Assert.False( oQueue.p_oEvent.WaitOne( 0 ) );
            Assert.Equal( 0, oQueue.p_nSize );
            Assert.Throws<CInvalidArgumentException>( () => oQueue.PutObject( null ) );
        }

        [Fact]
        public void ConstructorsFromACollectionAndASharedEvent()
        {
            AutoResetEvent oShared = new AutoResetEvent( false );
            // Both queues use the same event. Building the second from a non-empty collection sets
            // it, and a put on the first sets it again.
            CSignaledQueue oFirst = new CSignaledQueue( 2, oShared );
            CSignaledQueue oSecond = new CSignaledQueue( new object[] { 1, 2 }, oShared );
            Assert.True( oShared.WaitOne( 0 ) );
            oFirst.PutObject( "x" );
            Assert.True( oShared.WaitOne( 0 ) );
            Assert.Equal( 1, oSecond.GetObject() );
            Assert.Equal( "x", oFirst.GetObject() );

            // A queue built from a collection is signaled only if the collection had items.
            Assert.True( new CSignaledQueue( new object[] { 1 } ).p_oEvent.WaitOne( 0 ) );
            Assert.False( new CSignaledQueue( new object[ 0 ] ).p_oEvent.WaitOne( 0 ) );
            Assert.Throws<CInvalidArgumentException>( () => new CSignaledQueue( -1 ) );
            Assert.Throws<CInvalidArgumentException>( () => new CSignaledQueue( 1, null ) );
            Assert.Throws<CInvalidArgumentException>( () => new CSignaledQueue( (ICollection)null ) );
        }

        [Fact]
        public void DeserializedQueueHasNoEventUntilInitialize()
        {
            CSignaledQueue oQueue = new CSignaledQueue( 2 );
            oQueue.PutObject( "a" );

            MemoryStream oStream = new MemoryStream();
            BinaryFormatter oFormatter = new BinaryFormatter();
            oFormatter.Serialize( oStream, oQueue );
            oStream.Position = 0;
            CSignaledQueue oRead = (CSignaledQueue)oFormatter.Deserialize( oStream );

            // The deserialized queue comes back without an event, and GetObject throws until
            // Initialize creates one. That event is already set because the serialized item is
            // still there.
            Assert.Null( oRead.p_oEvent );
            Assert.Throws<CInvalidArgumentException>( () => oRead.GetObject() );
            oRead.Initialize();
            Assert.True( oRead.p_oEvent.WaitOne( 0 ) );
            Assert.Equal( "a", oRead.GetObject() );
        }
    }
}
