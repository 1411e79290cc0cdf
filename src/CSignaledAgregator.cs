using System.Threading;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Base.Collections
{
    /// <summary>
    /// Klasa reprezentujqca obiekt agregujacy zdarzenia można ja rozszerzyc o wystawianie metod sluzacych do wstrzymywania, kontynuowania i zwalniania zdarzen pochodzacych od tego obiektu.
    /// Agregacja zdarzen odbywa sie w konstruktorze, ktory wymaga podania trybu agregacji. Moga wystapic 3 tryby agregacji:
    /// - last wins - aktualnym zdarzeniem pozostaje to, ktore bylo wprowadzone ostatecznie
    /// - first wins - aktualnym zdarzeniem pozostaje to, ktore bylo wprowadzone do obiektu jako pierwsze
    /// - custom - zachowanie zdefiniowane przez uzytkownika obiektu
    /// </summary>
    public class CSignaledAgregator : ISignaledQueue
    {
        /// <summary>
        /// eCustom requires a subclass that overrides CustomAgregate.
        /// </summary>
        public enum EMode : byte
        {
            eLastWins = 0,
            eFirstWins = 1,
            eCustom = 2
        }

        /// <summary>
        /// Inicjuje obiekt klasy wymagajaca podania typu agregowania zdarzen
        /// </summary>
        /// <param name="i_eMode">tryb agregowania zdarzen</param>
        public CSignaledAgregator( EMode i_eMode )
        {
            m_eMode = i_eMode;
        }

        /// <summary>
        /// Funkcja szeregujaca zdarzenie i agregujaca je
        /// </summary>
        /// <param name="i_oObject">zdarzenie</param>
        /// <exception cref="CInvalidArgumentException">kiedy i_oObject jest nullem</exception>
        public void PutObject( object i_oObject )
        {
            CUfxAssert.IsNotNull( i_oObject );

            lock ( m_oLockObject )
            {
                // odpowiednie zachowanie na podstawie ustawionego trybu agregacji
                switch ( m_eMode )
                {
                    case EMode.eFirstWins:
                        // w tym przypadku interesuje nas tylko to co przyszlo jako pierszsze, w zwiazku z tym gdy w obiekcie nie ma nic to znaczy, ze przyszlo cos nowego i mozemy uzupelnic m_oObject
                        if ( m_oObject == null )
                        {
                            // The first object is kept until GetObject empties the slot; later
                            // ones are dropped but still signal the event.
                            m_oObject = i_oObject;
                        }
                        break;

                    case EMode.eLastWins:
                        // w tym przypadku interesuje nas tylko to co przyszlo jako ostatnie, w zwiazku z tym wszystko co trafia do funkcji stanowi nowa wartosc obiektu
                        m_oObject = i_oObject;
                        break;

                    case EMode.eCustom:
                        // w tym przypadku zachowanie manager jest zalezne od przypadku, ale dzieje sie w sposob customowy, zaimplementowany w klasie obslugujacej
                        if ( m_oObject == null )
                        {
                            m_oObject = i_oObject;
                        }
                        else
                        {
                            // CustomAgregate receives only the new object and reads the current
                            // aggregate from m_oObject; its result replaces the slot.
                            m_oObject = CustomAgregate( i_oObject );
                        }
                        break;

                    default:
                        // Reached only for an EMode value outside the declared members.
                        CUfxAssert.Impossible( "Niemożliwy warunek switch(m_eMode) z wartością({0})", m_eMode.ToString() );
                        break;

                }

                // The event is signaled on every put, even when first-wins drops the object.
                m_oEvent.Set();
            }
        }

        protected virtual object CustomAgregate( object i_oObject )
        {
            // The base version only asserts, so using eCustom without an override fails on the
            // second put.
            CUfxAssert.Impossible( "Przy zdefiniowanym zachowaniu typu Custom należy przeciążyć tą metodę." );
            return null;
        }

        /// <summary>
        /// Funkcja zwracajaca agregat zdarzen
        /// </summary>
        /// <returns>agregat zdarzen</returns>
        public object GetObject()
        {
            lock ( m_oLockObject )
            {
                // pobieramy agregat do zmiennej pomocniczej
                object oObject = m_oObject;

                // usuwamy go z przechowywalni
                m_oObject = null;

                // Taking the object empties the slot, so the next put in any mode starts a fresh
                // aggregate.
                return oObject;
            }
        }

        /// <summary>
        /// Funkcja zwracajaca event przypisany do obiektu agregujacego
        /// </summary>
        /// <returns>event obiektu agregujacego</returns>
        public AutoResetEvent p_oEvent
        {
            get
            {
                return m_oEvent;
            }
        }

        /// <summary>
        /// Rozmiar agregatu: 1 jesli agregat istnieje, 0 w przeciwnym przypadku.
        /// </summary>
        public int p_nSize
        {
            get
            {
                // Read without the lock, so the value may change right after it is returned.
                return ( m_oObject == null ? 0 : 1 );
            }
        }

        protected object m_oObject;

        private readonly AutoResetEvent m_oEvent = new AutoResetEvent( false );
        private readonly EMode          m_eMode;
        private readonly object     m_oLockObject = new object();
    }
}
