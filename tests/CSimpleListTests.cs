/*
 * Exercises CSimpleList, a list with one selected element whose index stays within bounds. Moves
 * past either end keep the selection on the first or last item, and Fill and Clear reset the
 * contents. The second test covers refused null arguments.
 */
using Telviro.Common.Base.Collections;
using Telviro.Common.Base.CoreUtils;
using Xunit;

namespace Telviro.Common.Base.Tests
{
    /// <summary>
    /// Testy listy z wybranym elementem CSimpleList.
    /// </summary>
    public class CSimpleListTests
    {
        [Fact]
        public void MovesTheSelectionWithinBounds()
        {
            CSimpleList oList = new CSimpleList();
            Assert.True( oList.IsEmpty() );
            Assert.Null( oList.p_oCurrent );

            oList.Append( "a" );
            oList.Append( new object[] { "b", "c" } );
            Assert.Equal( 3, oList.p_nSize );
            // The first appended item becomes selected, and MovePrev at the start keeps the
            // selection on "a".
            Assert.True( oList.IsBegin() );
            oList.MovePrev();
            Assert.Equal( "a", oList.p_oCurrent );

            // Three MoveNext calls on three items stop at the last one, index 2, rather than
            // running past it.
            oList.MoveNext();
            oList.MoveNext();
            oList.MoveNext();
            Assert.True( oList.IsEnd() );
            Assert.Equal( 2, oList.p_nCurrentIndex );
            Assert.Equal( "c", oList.p_oCurrent );
            oList.MovePrev();
            Assert.Equal( "b", oList.p_oCurrent );

            // Fill replaces the contents and moves the selection back to index 0.
            oList.Fill( new object[] { "x", "y" } );
            Assert.Equal( 0, oList.p_nCurrentIndex );
            Assert.Equal( "x", oList.p_oCurrent );
            Assert.Equal( 2, oList.p_nSize );

            oList.Clear();
            Assert.True( oList.IsEmpty() );
            // An empty list reports neither an element nor the end.
            Assert.False( oList.IsEnd() );
        }

        [Fact]
        public void RefusesNullArguments()
        {
            CSimpleList oList = new CSimpleList();
            Assert.Throws<CInvalidArgumentException>( () => oList.Append( (object)null ) );
            Assert.Throws<CInvalidArgumentException>( () => oList.Append( (object[])null ) );
            Assert.Throws<CInvalidArgumentException>( () => oList.Fill( null ) );
        }
    }
}
