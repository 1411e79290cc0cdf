using System;
using System.Collections;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Base.Collections
{
    /// <summary>
    /// Parameters container. Object accepts not null key and any value objects.
    /// </summary>
    public class CParamsContainer
    {
        private readonly Hashtable m_htParams;
        private readonly bool      m_bSensitiveValueSetting;
        private IDictionaryEnumerator m_oCurrentPos;
        private          bool         m_bChanged;
        private readonly bool         m_bForceParamsDeclarations;
        private readonly object       m_oLockObject = new object();

        #region Constructors

        /// <summary>
        /// Constructs CParamsContainer with m_bForceParamsDeclarations as true
        /// </summary>
        /// <param name="i_nInitCapacity"> Initial capacity </param>
        /// <param name="i_bSensitiveValueSetting"> If true then value is set as changed only when it differs from defaults</param>
        public CParamsContainer( int i_nInitCapacity, bool i_bSensitiveValueSetting )
        {
            m_bSensitiveValueSetting = i_bSensitiveValueSetting;
            m_htParams = new Hashtable( i_nInitCapacity );
            // A new container starts as changed, so the first MoveFirstChanged pass sees every
            // parameter.
            m_bChanged = true;

            m_bForceParamsDeclarations = true;
        }

        /// <summary>
        /// Constructs CParamsContainer
        /// </summary>
        /// <param name="i_nInitCapacity"> Initial capacity </param>
        /// <param name="i_bSensitiveValueSetting"> If true then value is set as changed only when it differs from defaults</param>
        /// <param name="i_bForceParamsDeclarations"> Checks if Add and Set functions are called in value manipulation object. </param>
        public CParamsContainer( int i_nInitCapacity, bool i_bSensitiveValueSetting, bool i_bForceParamsDeclarations )
        {
            m_bSensitiveValueSetting = i_bSensitiveValueSetting;
            m_htParams = new Hashtable( i_nInitCapacity );
            m_bChanged = true;
            m_bForceParamsDeclarations = i_bForceParamsDeclarations;
        }

        #endregion

        /// <summary>
        /// Adds non null object to container
        /// </summary>
        /// <param name="i_oId"> Key object (not null)</param>
        /// <param name="i_oParam"> Element to add</param>
        /// <exception cref="CInvalidArgumentException">throws when i_oId or i_oParam are null</exception>
        public virtual void AddParam( object i_oId, object i_oParam )
        {
            // Only the value is checked here; the key is checked later in CheckId.
            CUfxAssert.IsNotNull( i_oParam );

            lock ( m_oLockObject )
            {
                SetOrAddParam( i_oId, i_oParam, true );
            }
        }

        /// <summary>
        /// Adds null object to container
        /// Thread safe.
        /// </summary>
        /// <param name="i_oId"> Key object (not null) to add.</param>
        /// <exception cref="CInvalidArgumentException">throws when i_oId is null.</exception>
        public virtual void AddParam( object i_oId )
        {
            lock ( m_oLockObject )
            {
                SetOrAddParam( i_oId, null, true );
            }
        }

        /// <summary>
        /// Sets object
        /// </summary>
        /// <param name="i_oId"> Key object (not null) in container</param>
        /// <param name="i_oParam"> Element value to set.</param>
        /// <returns> If value was changed.</returns>
        /// <exception cref="CInvalidArgumentException">throws when i_oId is null.</exception>
        public virtual bool SetParam( object i_oId, object i_oParam )
        {
            lock ( m_oLockObject )
            {
                // Returns false only when sensitive setting is on and the new value equals the
                // current one.
                return SetOrAddParam( i_oId, i_oParam, false );
            }
        }

        /// <summary>
        /// Clears element value
        /// Thread safe.
        /// </summary>
        /// <param name="i_oId"> Key object (not null) in element</param>
        /// <returns> if value was changed</returns>
        /// <exception cref="CInvalidArgumentException">throws when i_oId is null.</exception>
        public virtual bool ClearParam( object i_oId )
        {
            lock ( m_oLockObject )
            {
                // Clearing stores null rather than removing the key, so GetParam still returns
                // true for it.
                return SetOrAddParam( i_oId, null, false );
            }
        }

        /// <summary>
        /// Retrieves element
        /// Thread safe
        /// </summary>
        /// <param name="i_oId"> Param Id </param>
        /// <param name="o_oParam"> Element value </param>
        /// <exception cref="CInvalidArgumentException">Gdy i_oId jest nullem</exception>
        public virtual bool GetParam( object i_oId, out object o_oParam )
        {
            lock ( m_oLockObject )
            {
                // check if param exists
                if ( CheckId( i_oId ) == false )
                {
                    o_oParam = null;
                    return false;
                }

                // get element
                CElement oElement = (CElement)m_htParams[ i_oId ];
                // A found key may still hold null, so check the return value rather than o_oParam
                // to know whether the key exists.
                o_oParam = oElement.p_oParam;
                return true;
            }
        }

        /// <summary>
        /// Checks if element was changed.
        /// </summary>
        /// <returns>changed flag for container element</returns>
        public bool IsChanged()
        {
            // Read without the lock, so the value may already be out of date when returned.
            return m_bChanged;
        }

        /// <summary>
        /// Resets changed flag only for container and all elements.
        /// </summary>
        public void ResetChangesFlag()
        {
            lock ( m_oLockObject )
            {
                m_bChanged = false;

                foreach ( DictionaryEntry deElement in m_htParams )
                {
                    CElement oElement = (CElement)deElement.Value;
                    oElement.ResetChangedFlag();
                }
            }
        }

        /// <summary>
        /// Iterates first container object.
        /// </summary>
        /// <returns>return true if container isn't empty</returns>
        public bool MoveFirst()
        {
            lock ( m_oLockObject )
            {
                return MoveFirstPrv();
            }
        }

        /// <summary>
        /// Iterates first container element which was changed.
        /// </summary>
        /// <returns>return iteration result true if changed element was found.</returns>
        public bool MoveFirstChanged()
        {
            lock ( m_oLockObject )
            {
                return MoveFirstChangedPrv();
            }
        }

        /// <summary>
        /// Iterates to the next container element.
        /// Thread safe.
        /// </summary>
        /// <returns>returns true if next element exists, false otherwise.</returns>
        public bool MoveNext()
        {
            lock ( m_oLockObject )
            {
                return MoveNextPrv();
            }
        }

        /// <summary>
        /// Iterates next container element which was changed.
        /// Thread safe.
        /// </summary>
        /// <returns>iteration result true if changed element was found.</returns>
        public bool MoveNextChanged()
        {
            lock ( m_oLockObject )
            {
                return MoveNextChangedPrv();
            }
        }

        /// <summary>
        /// Gets current element.
        /// </summary>
        /// <param name="o_oId">current element id</param>
        /// <param name="o_oParam">current element value</param>
        /// <returns>true if current was moved to valid element</returns>
        public bool GetCurrent( out object o_oId, out object o_oParam )
        {
            lock ( m_oLockObject )
            {
                return GetCurrentPrv( out o_oId, out o_oParam );
            }
        }

        #region Private Methods

        private bool CheckId( object i_oId )
        {
            CUfxAssert.IsNotNull( i_oId );

            // This check is reached only if the assertion above lets a null through.
            if ( i_oId == null )
            {
                throw new CInvalidArgumentException( "CParamsContainer", "SetValue", "Param identifier is null" );
            }

            return m_htParams.ContainsKey( i_oId );
        }

        private bool SetOrAddParam( object i_oId, object i_oParam, bool i_bAdding )
        {
            // The container flag is only ever raised here and lowered only by ResetChangesFlag, so
            // one changed element keeps the whole container marked changed.
            bool bChanged = SetOrAddParamInternal( i_oId, i_oParam, i_bAdding );

            if ( bChanged )
            {
                m_bChanged = true;
            }
            return bChanged;
        }

        private bool SetOrAddParamInternal( object i_oId, object i_oParam, bool i_bAdding )
        {
            // check if param exists
            if ( CheckId( i_oId ) )
            {
                // Adding a key that already exists asserts, and if the assertion returns, the call
                // acts as a set.
                CUfxAssert.Assert( !i_bAdding,
                                     "Dodawany parametr już istnieje w kontenerze - nadpisanie - Id({0}), Param({1})", i_oId, i_oParam );

                CElement oElement = (CElement)m_htParams[ i_oId ];

                if ( m_bSensitiveValueSetting == true )
                {
                    // With sensitive setting an equal value leaves the element's flag and the
                    // container flag untouched.
                    return oElement.SetSensitive( i_oParam );
                }

                oElement.Set( i_oParam );
                // Without sensitive setting every set counts as a change, even when the value is
                // the same.
                return true;
            }

            if ( m_bForceParamsDeclarations )
            {
                // With forced declarations, setting or clearing an unknown key asserts; if the
                // assertion returns, the key is added.
                CUfxAssert.Assert( i_bAdding,
                                     "Zmienianego parametru nie ma w kontenerze - dodanie - Id({0}), Param({1})", i_oId, i_oParam );
            }

            // New elements start changed, so added parameters show up in a changed-only pass.
            CElement oNewElement = new CElement( i_oParam );
            // Adding to the table invalidates m_oCurrentPos; a later MoveNext on that old
            // enumerator throws.
            m_htParams.Add( i_oId, oNewElement );

            return true;
        }

        // -- IMPLEMENTACJA MOVE NEXT --
        private bool MoveFirstPrv()
        {
            if ( m_htParams.Count == 0 )
            {
                // An empty table leaves m_oCurrentPos as it was, so a previous enumerator can
                // still be used by GetCurrent.
                return false;
            }

            // A new Hashtable enumerator starts before the first entry, so MoveNext is needed to
            // reach it.
            m_oCurrentPos = m_htParams.GetEnumerator();

            // inicjalizacji enumeratora - wskazuje na
            // "przed pierwszy" element kolekcji
            return m_oCurrentPos.MoveNext();
        }

        private bool MoveFirstChangedPrv()
        {
            // With the container flag off, no element can be changed, so the scan is skipped.
            if ( m_bChanged == false )
            {
                return false;
            }

            if ( MoveFirstPrv() == false )
            {   // sprawdzamy czy kolekcja jest pusta
                return false;
            }

            CUfxAssert.IsNotNull( m_oCurrentPos );

            // sprawdzamy czy pierwszy element jest zmieniony
            CElement oElement = GetCurrentElement();
            if ( oElement.IsChanged() )
            {
                return true;
            }

            // przechodzimy do kolejnego zmienionego elementu, jesli istnieje
            return MoveNextChangedPrv();
        }

        private bool MoveNextPrv()
        {
            CUfxAssert.IsNotNull( m_oCurrentPos );

            // Reached only if the assertion lets a null through, such as when MoveNext is called
            // before any MoveFirst.
            if ( m_oCurrentPos == null )
            {
                return false;
            }

            return m_oCurrentPos.MoveNext();
        }

        private bool MoveNextChangedPrv()
        {
            // Skips unchanged elements; on false the enumerator is left past the end, so
            // GetCurrent then fails.
            while ( MoveNextPrv() )
            {
                CElement oElement = GetCurrentElement();
                if ( oElement.IsChanged() )
                {
                    return true;
                }
            }

            return false;
        }

        private bool GetCurrentPrv( out object o_oId, out object o_oParam )
        {
            CUfxAssert.IsNotNull( m_oCurrentPos );
            if ( m_oCurrentPos == null )
            {
                o_oId = null;
                o_oParam = null;

                return false;
            }

            // Key throws once the enumerator has passed the last entry, so call this only after a
            // move returned true.
            o_oId = m_oCurrentPos.Key;   // pobranie Key oraz Value
            CElement oElement = GetCurrentElement();
            o_oParam = oElement.p_oParam;

            return true;
        }

        private CElement GetCurrentElement()
        {
            CUfxAssert.IsNotNull( m_oCurrentPos );
            if ( m_oCurrentPos == null )
            {
                return null;
            }

            CElement oElement = (CElement)m_oCurrentPos.Value;
            CUfxAssert.IsNotNull( oElement );
            return oElement;
        }

        #endregion

        #region Element

        /// <summary>
        /// Element kontenera przechowujacy wartosc parametru i flage zmiany.
        /// </summary>
        private class CElement
        {
            private object m_oParam;
            private bool   m_bChanged = true;

            public CElement( object i_oParam )
            {
                m_oParam = i_oParam;
            }

            public bool IsChanged()
            {
                return m_bChanged;
            }

            public void Set( object i_oParam )
            {
                m_oParam = i_oParam;
                m_bChanged = true;
            }

            /// <summary>
            /// Ustawia wartosc tylko wtedy, gdy rozni sie od obecnej.
            /// </summary>
            /// <returns>true jesli wartosc zostala zmieniona</returns>
            public bool SetSensitive( object i_oParam )
            {
                // Two nulls are equal; otherwise the comparison uses the stored value's Equals.
                if ( m_oParam == null ? i_oParam == null : m_oParam.Equals( i_oParam ) )
                {
                    return false;
                }

                m_oParam = i_oParam;
                m_bChanged = true;
                return true;
            }

            public void ResetChangedFlag()
            {
                m_bChanged = false;
            }

            public object p_oParam
            {
                get
                {
                    return m_oParam;
                }
            }
        }

        #endregion
    }
}
