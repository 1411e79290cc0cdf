/*
 * A producer thread puts four strings into a signaled queue while the main thread waits on the
 * queue's event and drains whatever has arrived. The two threads share only the queue: PutObject
 * is the producer's side, and p_oEvent with GetObject is the consumer's side. Main returns 1 if no
 * signal comes within five seconds, and 0 once all four items have been taken and the producer has
 * been joined.
 */
using System;
using System.Threading;
using Telviro.Common.Base.Collections;

namespace Telviro.Common.Base.Example
{
    /// <summary>
    /// Przyklad: watek producenta wstawia elementy do kolejki, watek glowny czeka na jej event
    /// przez ISignaledQueue i wypisuje elementy w kolejnosci wstawienia.
    /// </summary>
    public class CProgram
    {
        private static readonly string[] m_sItems = { "first", "second", "third", "fourth" };

        public static int Main()
        {
            ISignaledQueue oQueue = new CSignaledQueue( m_sItems.Length );

            Thread oProducer = new Thread( () =>
            {
                foreach ( string sItem in m_sItems )
                {
                    oQueue.PutObject( sItem );
                }
            } );
            oProducer.Start();

            int nTaken = 0;
            while ( nTaken < m_sItems.Length )
            {
                if ( !oQueue.p_oEvent.WaitOne( 5000 ) )
                {
                    Console.WriteLine( "timed out after {0} of {1} items", nTaken, m_sItems.Length );
                    return 1;
                }

                object oItem;
                // One wake-up can stand for several puts, so the loop drains until GetObject
                // returns null on an empty queue. Otherwise items put before the wait would be
                // left behind.
                while ( ( oItem = oQueue.GetObject() ) != null )
                {
                    Console.WriteLine( "took {0}", oItem );
                    nTaken++;
                }
            }

            // The producer has already put every item by now, so Join only waits for the thread to
            // finish.
            oProducer.Join();
            return 0;
        }
    }
}
