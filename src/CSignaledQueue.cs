using System;
using System.Collections;
using System.Threading;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Base.Collections
{
    /// <summary>
    /// Kolejka z eventem ustawianym po dodaniu elementu i kasowanym przy próbie odczytania elementu.
    /// </summary>
    [Serializable]
    public class CSignaledQueue : ISignaledQueue
    {
        public CSignaledQueue( int i_nCapacity )
        {
            CUfxAssert.IsNotNegative( i_nCapacity );

            m_oQueue = new Queue( i_nCapacity );
            // AutoResetEvent starts unsignaled because a new queue has nothing to read.
            m_oEvent = new AutoResetEvent( false );
        }

        /// <summary>
        /// Create new CSignaledQueue, filled with elements in i_oCollection.
        /// </summary>
        /// <param name="i_oCollection"></param>
        /// <exception cref="CInvalidArgumentException">when i_oCollection is null</exception>
        public CSignaledQueue( ICollection i_oCollection )
        {
            CUfxAssert.IsNotNull( i_oCollection );
            m_oQueue = new Queue( i_oCollection );
            // Starts signaled when the collection already had items, so a waiting reader is woken
            // for them.
            m_oEvent = new AutoResetEvent( ( m_oQueue.Count != 0 ) );
        }

        /// <summary>
        /// Konstruktor inicjujący kolejkę podanym eventem
        /// </summary>
        /// <exception cref="CInvalidArgumentException">when i_oEvent is null</exception>
        public CSignaledQueue( int i_nCapacity, AutoResetEvent i_oEvent )
        {
            CUfxAssert.IsNotNegative( i_nCapacity );
            CUfxAssert.IsNotNull( i_oEvent );

            m_oQueue = new Queue( i_nCapacity );
            // The caller's event is shared, so one event can signal readers of several queues.
            m_oEvent = i_oEvent;
        }

        /// <summary>
        /// Konstruktor inicjujący dodatkowo kolejkę danymi
        /// </summary>
        /// <exception cref="CInvalidArgumentException">when i_oEvent or i_oCollection is null</exception>
        public CSignaledQueue( ICollection i_oCollection, AutoResetEvent i_oEvent )
        {
            CUfxAssert.IsNotNull( i_oCollection );
            CUfxAssert.IsNotNull( i_oEvent );
            m_oQueue = new Queue( i_oCollection );
            m_oEvent = i_oEvent;
            if ( m_oQueue.Count != 0 )
            {
                // Signaled only when the initial collection is non-empty, to match the state of
                // the other constructors.
                m_oEvent.Set();
            }
        }

        /// <summary>
        /// jesli w trybie exlusive to dodajac element sprawdza czt element nie jest juz w kolejce
        /// </summary>
        public bool p_bIsExclusiveModeEnabled
        {
            get
            {
                return m_bIsExclusiveModeEnabled;
            }
            set
            {
                m_bIsExclusiveModeEnabled = value;
            }
        }

        /// <summary>
        /// Funkcja szeregujaca zdarzenie i zwiekszajaca rozmiar kolejki
        /// </summary>
        /// <param name="i_oData">zdarzenie</param>
        /// <exception cref="CInvalidArgumentException">kiedy kolejka nie jest zainicjowana</exception>
        /// <exception cref="CInvalidArgumentException">kiedy i_oData jest nullem</exception>
        public void PutObject( object i_oData )
        {
            // Wymog zainicjowania kolejki
            CUfxAssert.IsNotNull( m_oEvent );

            CUfxAssert.IsNotNull( i_oData );

            lock ( m_oLockObject )
            {
                if ( m_bIsExclusiveModeEnabled == true )
                {
                    if ( m_oQueue.Contains( i_oData ) == true )
                    {
                        // In exclusive mode a duplicate is dropped silently and the event is not
                        // signaled; Contains walks the whole queue, so each put costs time
                        // proportional to its length.
                        return;
                    }
                }

                // dodanie zdarzenia na koniec kolejki
                m_oQueue.Enqueue( i_oData );
                // Set after Enqueue inside the lock, so a woken reader always finds the item.
                m_oEvent.Set();
            }
        }

        /// <summary>
        /// Funkcja zwracajaca pierwsze w kolejce niewykonane zdarzenie
        /// </summary>
        /// <exception cref="CInvalidArgumentException">kiedy kolejka nie jest zainicjowana</exception>
        /// <returns>zdarzenie w kolejce</returns>
        public object GetObject()
        {
            // Wymog zainicjowania kolejki
            CUfxAssert.IsNotNull( m_oEvent );

            lock ( m_oLockObject )
            {
                // sprawdzenie czy sa zdarzenia do wykonania
                if ( m_oQueue.Count == 0 )
                {
                    return null;
                }

                // pobranie pierwszego zdarzenia
                object oEvent = m_oQueue.Dequeue();

                // jesli ilosc zdarzen jest wieksza od zera ustawiamy event
                if ( m_oQueue.Count > 0 )
                {
                    // The AutoResetEvent cleared itself when it released the waiter; setting it
                    // again while items remain lets the next wait return without a new put.
                    m_oEvent.Set();
                }

                return oEvent;
            }
        }

        /// <summary>
        /// Funkcja zwracajaca pierwsze w kolejce niewykonane zdarzenie.
        /// Uwaga: w odróżnieniu od GetObject obiekt zostaje referencją wskazującą zdarzenie i niejest usuwany z kolejki.
        /// </summary>
        /// <exception cref="CInvalidArgumentException">kiedy kolejka nie jest zainicjowana</exception>
        /// <returns>zdarzenie w kolejce</returns>
        public object PeekObject()
        {
            // Wymog zainicjowania kolejki
            CUfxAssert.IsNotNull( m_oEvent );

            lock ( m_oLockObject )
            {
                // sprawdzenie czy sa zdarzenia do wykonania
                if ( m_oQueue.Count == 0 )
                {
                    return null;
                }

                // pobranie pierwszego zdarzenia
                return m_oQueue.Peek();
            }
        }

        /// <summary>
        /// Funkcja zwraca wszystkie elementy znajdujace sie w kolejce, kasuje je z kolejki i kasuje status
        /// </summary>
        /// <param name="o_oObjects">arrayliste wszystkich elementow kolejki</param>
        /// <exception cref="CInvalidArgumentException">kiedy o_oObjects jest nullem</exception>
        public void GetAllObjects( ArrayList o_oObjects )
        {
            CUfxAssert.IsNotNull( o_oObjects );

            // The output list is cleared before the lock is taken, so whatever it held is
            // discarded.
            o_oObjects.Clear();

            lock ( m_oLockObject )
            {
                while ( m_oQueue.Count > 0 )
                {
                    o_oObjects.Add( m_oQueue.Dequeue() );
                }
                // Reset after draining so a waiter does not wake to an empty queue.
                m_oEvent.Reset();
            }
        }

        /// <summary>
        /// Funkcja zwracajaca event przypisany do kolejki
        /// </summary>
        /// <returns>event kolejki</returns>
        public AutoResetEvent p_oEvent
        {
            get
            {
                return m_oEvent;
            }
        }

        /// <summary>
        /// Funkcja zwracajaca rozmiar kolejki
        /// </summary>
        /// <returns>rozmiar kolejki</returns>
        public int p_nSize
        {
            get
            {
                // Read without the lock; the count can change right after it is returned.
                return m_oQueue.Count;
            }
        }

        /// <summary>
        /// Funkcja inicjalizujaca zdarzenie i kolejke danymi
        /// umozliwienie dwustopniowej inicjalizacji kolejki
        /// </summary>
        public void Initialize()
        {
            lock ( m_oLockObject )
            {
                if ( m_oEvent == null )
                {
                    // After deserialization m_oEvent is null because it is NonSerialized; this
                    // recreates it and signals if restored items are waiting.
                    m_oEvent = new AutoResetEvent( false );
                    if ( m_oQueue.Count > 0 )
                    {
                        m_oEvent.Set();
                    }
                }
            }
        }

        /// <summary>
        /// Kolejka obiektow
        /// </summary>
        public System.Collections.Queue p_oQueue
        {
            get
            {
                // The inner Queue is returned directly; changes made through it bypass the lock
                // and the event.
                return m_oQueue;
            }
        }

        /// <summary>
        /// Wait handles cannot be serialized, so the event is skipped and Initialize must run after
        /// deserialization.
        /// </summary>
        [NonSerialized]
        protected AutoResetEvent m_oEvent;
        /// <summary>
        /// The exclusive-mode flag is not serialized either, so a deserialized queue starts with it
        /// off.
        /// </summary>
        [NonSerialized]
        protected bool m_bIsExclusiveModeEnabled;

        protected Queue m_oQueue;
        private readonly object  m_oLockObject = new object();
    }
}
