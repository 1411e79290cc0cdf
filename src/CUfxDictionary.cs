using System.Collections.Generic;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Base.Collections
{
    /// <summary>
    /// Reprezentuje słownik elementów o rozwijalnym rozmiarze
    /// przechowujących wartości i identyfikowanych przez klucz.
    /// </summary>
    /// <typeparam name="TKey">typ klucza</typeparam>
    /// <typeparam name="TValue">typ wartości przechowywanej</typeparam>
    public class CUfxDictionary<TKey, TValue> : Dictionary<TKey, TValue>
        where TValue : class
    {
        /// <summary>
        /// Inicjalizuje nową instancję klasy
        /// z predefiniowaną początkową ilością elementów.
        /// </summary>
        /// <param name="i_nCount">ilość początkowych elementów</param>
        public CUfxDictionary( int i_nCount )
            : base( i_nCount )
        {

        }

        /// <summary>
        /// Znajduje element w słowniku na podstawie podanego klucza.
        /// </summary>
        /// <param name="i_oKey">identyfikator poszukiwanego elementu</param>
        /// <returns>element wskazywany przez podany klucz, <c>null</c> jeśli elementu nie znaleziono</returns>
        public TValue Find( TKey i_oKey )
        {
            // TryGetValue leaves oElement at default when the key is missing; for a class type
            // that is null, so the branch below only makes that explicit.
            TValue oElement;
            bool bIsFind = TryGetValue( i_oKey, out oElement );
            if ( !bIsFind )
            {
                // A stored null value and a missing key both come back as null here; callers
                // cannot tell them apart through Find.
                return null;
            }

            return oElement;
        }

        /// <summary>
        /// Znajduje element w słowniku na podstawie podanego klucza
        /// lub tworzy nowy obiekt przypisywany do podanego w parametrze wejściowym klucza i zwraca jego referencję.
        /// </summary>
        /// <param name="i_oKey">identyfikator poszukiwanego lub tworzonego elementu</param>
        /// <param name="i_delCreate">funkcja delegacyjna używana do tworzenia elementu</param>
        /// <returns>element wskazywany przez podany klucz</returns>
        public TValue FindOrCreateNew( TKey i_oKey, DCreateValue i_delCreate )
        {
            // FindOrCreateNew is not synchronized; two threads missing the same key can both call
            // the delegate and the second Add throws on the duplicate key.
            TValue oElement;
            bool bIsFind = TryGetValue( i_oKey, out oElement );
            if ( bIsFind )
            {
                return oElement;
            }
            else
            {
                // The delegate runs only on a miss, so creation cost is paid once per key; if it
                // throws, nothing is added.
                oElement = i_delCreate();
                // Add rather than the indexer is used, so a key inserted between the lookup and
                // here raises an exception instead of being overwritten silently.
                this.Add( i_oKey, oElement );
                return oElement;
            }
        }

        #region Delegates

        /// <summary>
        /// Typ funkcji delegacyjnej używanej do tworzenia nowych elementów, w przypadku
        /// poszukiwania istniejącego elementu dla podanego klucza.
        /// </summary>
        /// <returns>zwracany element</returns>
        public delegate TValue DCreateValue();
        #endregion
    }

    /// <summary>
    /// Klasa udostępniająca operacje na słowniku elementów o rozwijalnym rozmiarze
    /// przechowujących wartości i identyfikowanych przez klucz.
    /// Wersja klasy CUfxDictionary wymagającą tworzenia obiektu na etapie inicjacji.
    /// </summary>
    /// <typeparam name="TKey">typ klucza</typeparam>
    /// <typeparam name="TValue">typ wartości przechowywanej</typeparam>
    public class CUfxDictionaryEx<TKey, TValue> : CUfxDictionary<TKey, TValue>
        where TValue : class, new()
    {
        /// <summary>
        /// Inicjalizuje nową instancję klasy
        /// z predefiniowaną początkową ilością elementów.
        /// </summary>
        /// <param name="i_nCount">ilość początkowych elementów</param>
        public CUfxDictionaryEx( int i_nCount )
            : base( i_nCount )
        {
        }

        /// <summary>
        /// Dodaje nowy element do słownika, nie sprawdzając jego istnienia.
        /// </summary>
        /// <param name="i_oKey">identyfikator do używany do wyszukiwania elementu</param>
        public void AddNew( TKey i_oKey )
        {
            // Add throws when the key already exists; use FindOrCreateNew when the key may be
            // present.
            this.Add( i_oKey, new TValue() );
        }

        /// <summary>
        /// Znajduje element w słowniku na podstawie podanego klucza
        /// lub tworzy nowy obiekt przypisywany do podanego w parametrze wejściowym klucza i zwraca jego referencję.
        /// </summary>
        /// <param name="i_oKey">identyfikator do używany do wyszukiwania elementu</param>
        /// <returns>element wskazywany przez podany klucz</returns>
        public TValue FindOrCreateNew( TKey i_oKey )
        {
            // The static CreateValue is passed as the delegate, so each miss yields a fresh
            // default-constructed TValue.
            return FindOrCreateNew( i_oKey, CreateValue );
        }

        //-------------------
        // N I E P U B L I C Z N A   C Z E S C
        //-------------------

        /// <summary>
        /// Funkcja delegacyjna tworzaca nowe elementy.
        /// </summary>
        /// <returns>obiekt nowoutworzonej klasy TValue</returns>
        private static TValue CreateValue()
        {
            return new TValue();
        }
    }
}
