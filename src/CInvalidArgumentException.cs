using System;

namespace Telviro.Common.Base.CoreUtils
{
    /// <summary>
    /// Wyjatek zglaszany przy niepoprawnym argumencie; komunikat wskazuje klase, metode i opis bledu.
    /// </summary>
    public class CInvalidArgumentException : ArgumentException
    {
        /// <summary>
        /// Inicjuje wyjatek z nazwa klasy, nazwa metody i opisem bledu.
        /// </summary>
        /// <param name="i_sClassName">nazwa klasy zglaszajacej wyjatek</param>
        /// <param name="i_sMethodName">nazwa metody zglaszajacej wyjatek</param>
        /// <param name="i_sMessage">opis bledu</param>
        public CInvalidArgumentException( string i_sClassName, string i_sMethodName, string i_sMessage )
            : base( string.Format( "{0}.{1}: {2}", i_sClassName, i_sMethodName, i_sMessage ) )
        {
        }
    }
}
