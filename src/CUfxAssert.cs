using System;

namespace Telviro.Common.Base.CoreUtils
{
    /// <summary>
    /// Sprawdzenia warunkow wywolywane przez kolekcje; niespelniony warunek zglasza wyjatek.
    /// </summary>
    public static class CUfxAssert
    {
        /// <summary>
        /// Sprawdza czy obiekt nie jest nullem.
        /// </summary>
        /// <param name="i_oObject">sprawdzany obiekt</param>
        /// <exception cref="CInvalidArgumentException">kiedy i_oObject jest nullem</exception>
        public static void IsNotNull( object i_oObject )
        {
            if ( i_oObject == null )
            {
                throw new CInvalidArgumentException( "CUfxAssert", "IsNotNull", "Argument is null" );
            }
        }

        /// <summary>
        /// Sprawdza czy liczba nie jest ujemna.
        /// </summary>
        /// <param name="i_nValue">sprawdzana liczba</param>
        /// <exception cref="CInvalidArgumentException">kiedy i_nValue jest mniejsze od zera</exception>
        public static void IsNotNegative( int i_nValue )
        {
            if ( i_nValue < 0 )
            {
                throw new CInvalidArgumentException( "CUfxAssert", "IsNotNegative", string.Format( "Argument is negative ({0})", i_nValue ) );
            }
        }

        /// <summary>
        /// Sprawdza warunek.
        /// </summary>
        /// <param name="i_bCondition">warunek, ktory musi byc spelniony</param>
        /// <param name="i_sFormat">format komunikatu</param>
        /// <param name="i_oArgs">argumenty komunikatu</param>
        /// <exception cref="InvalidOperationException">kiedy warunek nie jest spelniony</exception>
        public static void Assert( bool i_bCondition, string i_sFormat, params object[] i_oArgs )
        {
            if ( !i_bCondition )
            {
                throw new InvalidOperationException( string.Format( i_sFormat, i_oArgs ) );
            }
        }

        /// <summary>
        /// Zglasza osiagniecie miejsca w kodzie, ktore nie powinno byc osiagniete.
        /// </summary>
        /// <param name="i_sFormat">format komunikatu</param>
        /// <param name="i_oArgs">argumenty komunikatu</param>
        /// <exception cref="InvalidOperationException">zawsze</exception>
        public static void Impossible( string i_sFormat, params object[] i_oArgs )
        {
            Assert( false, i_sFormat, i_oArgs );
        }
    }
}
