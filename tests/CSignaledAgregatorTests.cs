/*
 * Exercises CSignaledAgregator, which keeps at most one pending value: each put is folded into it
 * according to the mode, and GetObject hands it out and empties the aggregator. A test subclass
 * shows eCustom mode, where the subclass does the folding.
 */
using System;
using Telviro.Common.Base.Collections;
using Telviro.Common.Base.CoreUtils;
using Xunit;

namespace Telviro.Common.Base.Tests
{
    /// <summary>
    /// Testy agregatora zdarzen CSignaledAgregator.
    /// </summary>
    public class CSignaledAgregatorTests
    {
        /// <summary>
        /// Agregator sumujacy liczby, tak jak napisalby go uzytkownik trybu eCustom.
        /// </summary>
        private class CSumAgregator : CSignaledAgregator
        {
            public CSumAgregator()
                : base( EMode.eCustom )
            {
            }

            protected override object CustomAgregate( object i_oObject )
            {
                // m_oObject holds the pending value, so puts of 1, 2 and 3 fold to 1+2=3 and then
                // 3+3=6.
                return (int)m_oObject + (int)i_oObject;
            }
        }

        [Fact]
        public void FoldsPutsByMode()
        {
            CSignaledAgregator oLast = new CSignaledAgregator( CSignaledAgregator.EMode.eLastWins );
            CSignaledAgregator oFirst = new CSignaledAgregator( CSignaledAgregator.EMode.eFirstWins );
            CSumAgregator oSum = new CSumAgregator();
            Assert.Equal( 0, oLast.p_nSize );

            for ( int n = 1;n <= 3;n++ )
            {
                oLast.PutObject( n );
                oSum.PutObject( n );
                oFirst.PutObject( n );
                // In eFirstWins the later puts are discarded, yet the event is still signaled
                // after each one.
                Assert.True( oFirst.p_oEvent.WaitOne( 0 ) );
            }

            // However many puts happen, the pending size stays 1.
            Assert.Equal( 1, oLast.p_nSize );
            Assert.Equal( 3, oLast.GetObject() );
            Assert.Equal( 1, oFirst.GetObject() );
            Assert.Equal( 6, oSum.GetObject() );
            Assert.Equal( 0, oLast.p_nSize );
            // GetObject empties the aggregator: the size drops to 0 and the next get returns null.
            Assert.Null( oLast.GetObject() );

            // After a get, first-wins starts over, so 4 is kept as the new first value.
            oFirst.PutObject( 4 );
            Assert.Equal( 4, oFirst.GetObject() );
        }

        [Fact]
        public void CustomModeWithoutOverrideAndUnknownModeFail()
        {
            // Without an override the first put is stored as-is. The second put needs folding and
            // throws; a null put is refused as an argument.
            CSignaledAgregator oCustom = new CSignaledAgregator( CSignaledAgregator.EMode.eCustom );
            oCustom.PutObject( 1 );
            Assert.Throws<InvalidOperationException>( () => oCustom.PutObject( 2 ) );
            Assert.Throws<CInvalidArgumentException>( () => oCustom.PutObject( null ) );

            // An undefined mode value already fails on the first put, unlike eCustom, which fails
            // only on the second.
            CSignaledAgregator oUnknown = new CSignaledAgregator( (CSignaledAgregator.EMode)7 );
            Assert.Throws<InvalidOperationException>( () => oUnknown.PutObject( 1 ) );
        }
    }
}
