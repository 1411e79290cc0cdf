using System.Threading;

namespace Telviro.Common.Base.Collections
{
    /// <summary>
    /// Interface zapewniajacy prostrze wykorzystanie kolejek i agregatorow ze zdarzeniami
    /// celem unikniecia kasowania obiektow.
    /// </summary>
    public interface ISignaledQueue
    {
        /// <summary>
        /// Funkcja szeregujaca zdarzenie
        /// </summary>
        void PutObject( object i_oData );

        /// <summary>
        /// Funkcja zwracajaca element kolejki
        /// </summary>
        object GetObject();

        /// <summary>
        /// Event przypisany do obiektu
        /// </summary>
        AutoResetEvent p_oEvent { get; }

        /// <summary>
        /// Rozmiar kolejki lub agregatu
        /// </summary>
        int p_nSize { get; }
    }
}
