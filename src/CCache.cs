using System.Collections;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Base.Collections
{
    /// <summary>
    /// Reprezentuje klase implementujaca mechanizm pamieci podrecznej z kluczami typu int identyfikujacymi obiekt typu object.
    /// Za zwolnienie elementow nie pobranych z pamieci odpowiedzialny jest uzytkownik.
    /// Thread safe.
    /// </summary>
    public class CCache
    {
        /// <summary>
        /// Inicjuje nowa instancje obiektu z podana pojemnoscia poczatkowa. Podczas dodawania obiektow do pamieci podrecznej pojemnosc jest rozszerzana.
        /// </summary>
        /// <param name="i_nInitCapacity">Poczatkowa pojemnosc</param>
        public CCache( int i_nInitCapacity )
        {
            // The capacity must be zero or more; the table grows beyond it as needed.
            CUfxAssert.IsNotNegative( i_nInitCapacity );
            m_htCache = new Hashtable( i_nInitCapacity );
        }

        /// <summary>
        /// Dodaje obiekt do pamieci pozdrecznej i przypisuje mu unikalny klucz.
        /// Thread safe.
        /// </summary>
        /// <param name="i_nId">Klucz unikalnie identyfikujacy dodawany obiekt</param>
        /// <param name="i_oData">Dodawany obiekt</param>
        /// <exception cref="CInvalidArgumentException">i_oData jest nullem</exception>
        public void Put( int i_nId, object i_oData )
        {
            CUfxAssert.IsNotNull( i_oData );

            lock ( m_oLockObject )
            {
                // Add throws on a duplicate key, so an id must be taken out with Get before it is
                // put again.
                m_htCache.Add( i_nId, i_oData );
            }
        }

        /// <summary>
        /// Dodaje wartosc null odpowiadajaca kluczowi. W jaki sposob obslugiwac takie obiekty nalezy podjac decyzje na poziomie uzytkowania obiektu.
        /// </summary>
        public void PutNull( int i_nId )
        {
            lock ( m_oLockObject )
            {
                // A null entry counts in Contains and p_nCount but Get returns null just as for a
                // missing id; use Find to tell them apart.
                m_htCache.Add( i_nId, null );
            }
        }

        /// <summary>
        /// Pobiera i usuwa z pamieci pozdrecznej obiekt zwiazany z podanym kluczem
        /// Thread safe.
        /// </summary>
        /// <param name="i_nId">Klucz identyfikujacy pobierany obiekt</param>
        /// <returns>Jezeli podany klucz identyfikuje obiekt zostaje on zwrocony, w przeciwnym przypadku zwracany jest null</returns>
        public object Get( int i_nId )
        {
            object oObject;
            lock ( m_oLockObject )
            {
                bool bFind = FindLocked( i_nId, out oObject );

                if ( bFind )
                {
                    // Remove only on a hit; the found value is returned and the entry is gone, so
                    // a second Get for the same id returns null.
                    m_htCache.Remove( i_nId );
                }

                return oObject;
            }
        }

        /// <summary>
        /// Pobiera i czysci pamiec podreczna
        /// Thread safe.
        /// </summary>
        /// <param name="o_alObjects">Lista obiektow pamieci podrecznej</param>
        public void GetAll( ArrayList o_alObjects )
        {
            CUfxAssert.IsNotNull( o_alObjects );

            // The output list is cleared outside the lock, so earlier contents are lost even if
            // the lock wait is long.
            o_alObjects.Clear();

            lock ( m_oLockObject )
            {
                IDictionaryEnumerator ideEnum = m_htCache.GetEnumerator();

                while ( ideEnum.MoveNext() )
                {
                    // Values come out in hash-table order, not in the order they were put.
                    o_alObjects.Add( ideEnum.Value );
                }

                // czyszczenie histori kolejki
                m_htCache.Clear();
            }
        }

        /// <summary>
        /// Dostarcza obiekt na podstawie podanego klucza
        /// Thread safe.
        /// </summary>
        /// <param name="i_nId">Klucz obiektu</param>
        public bool Find( int i_nId, out object o_oElement )
        {
            lock ( m_oLockObject )
            {
                return FindLocked( i_nId, out o_oElement );
            }
        }

        /// <summary>
        /// Sprawdza czy podany obiekt znajduje sie w pamieci podrecznej. Nie pobiera go.
        /// Thread safe.
        /// </summary>
        /// <param name="i_nId">Klucz obiektu</param>
        /// <returns>true - jesli obiekt znajduje sie w pamieci podrecznej, false wpp</returns>
        public bool Contains( int i_nId )
        {
            lock ( m_oLockObject )
            {
                return m_htCache.ContainsKey( i_nId );
            }
        }

        /// <summary>
        /// Funkcja zliczajaca ilosc obiektow w pamieci podrecznej
        /// Thread safe.
        /// </summary>
        public long p_nCount
        {
            get
            {
                lock ( m_oLockObject )
                {
                    return m_htCache.Count;
                }
            }
        }

        // -- METODY POMOCNICZE --

        /// <summary>
        /// Tu wywolywany jest tylko jako element pomocniczy dla innych metod, NIE JEST THREAD SAFE.
        /// </summary>
        private bool FindLocked( int i_nId, out object o_oElement )
        {
            // ContainsKey is checked first because the indexer returns null for both a missing key
            // and a stored null.
            if ( !m_htCache.ContainsKey( i_nId ) )
            {
                o_oElement = null;
                return false;
            }
            else
            {
                o_oElement = m_htCache[ i_nId ];
                return true;
            }
        }

        private readonly Hashtable m_htCache;
        private readonly object           m_oLockObject = new object();
    }
}
