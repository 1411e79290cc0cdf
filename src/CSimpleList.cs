using System;
using System.Collections;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Base.Collections
{
    /// <summary>
    /// Implements list of elements. One can select 'selected' element.
    /// </summary>
    public class CSimpleList
    {
        /// <summary>
        /// Deletes all elements and zero current element index.
        /// </summary>
        public void Clear()
        {
            lock ( m_oLockObject )
            {
                // Clearing and resetting the index happen under one lock, so readers never see an
                // index left over from the old contents.
                ClearPrv();
            }
        }

        /// <summary>
        /// Current element
        /// Thread safe.
        /// </summary>
        /// <returns>current element, null if list is empty</returns>
        public object p_oCurrent
        {
            get
            {
                lock ( m_oLockObject )
                {
                    if ( m_alList.Count > 0 )
                    {
                        // m_nCurrentSelection stays within 0..Count-1 because it is reset on clear
                        // and moved only within bounds; when Count is zero it is 0 and this read
                        // is skipped.
                        return m_alList[ m_nCurrentSelection ];
                    }

                    // An empty list yields null as the current element.
                    return null;
                }
            }
        }

        /// <summary>
        /// Adds element at end of list.
        /// </summary>
        /// <param name="i_oElement">element to add</param>
        /// <exception cref="CInvalidArgumentException">i_oElement is null</exception>
        public void Append( object i_oElement )
        {
            CUfxAssert.IsNotNull( i_oElement );

            lock ( m_oLockObject )
            {
                // Appending never moves the selection; the current element stays the same.
                m_alList.Add( i_oElement );
            }
        }

        /// <summary>
        /// Adds elements at end of list.
        /// </summary>
        /// <param name="i_oElements">elements to add</param>
        /// <exception cref="CInvalidArgumentException">if i_oElements is null</exception>
        public void Append( object[] i_oElements )
        {
            CUfxAssert.IsNotNull( i_oElements );

            lock ( m_oLockObject )
            {
                AppendPrv( i_oElements );
            }
        }

        /// <summary>
        /// Clear list and adds given elements.
        /// </summary>
        /// <param name="i_oElements">elements to add</param>
        /// <exception cref="CInvalidArgumentException">if i_oElements is null</exception>
        public void Fill( object[] i_oElements )
        {
            CUfxAssert.IsNotNull( i_oElements );

            lock ( m_oLockObject )
            {
                // Clear and refill run under one lock, so no reader sees the list half filled; the
                // selection goes back to the first element.
                ClearPrv();
                AppendPrv( i_oElements );
            }
        }

        /// <summary>
        /// Ilosc elementow w liscie
        /// Thread safe.
        /// </summary>
        /// <returns>element count</returns>
        public int p_nSize
        {
            get
            {
                lock ( m_oLockObject )
                {
                    return m_alList.Count;
                }
            }
        }

        /// <summary>
        /// Index currently selected elements in list.
        /// </summary>
        public int p_nCurrentIndex
        {
            get
            {
                // Read without the lock; a concurrent move may not yet be visible here.
                return m_nCurrentSelection;
            }
        }

        /// <summary>
        /// Checks if list is empty
        /// </summary>
        /// <returns>if list is empty</returns>
        public bool IsEmpty()
        {
            lock ( m_oLockObject )
            {
                return ( m_alList.Count == 0 );
            }
        }

        /// <summary>
        /// Moves current selection to next element if possible.
        /// </summary>
        public void MoveNext()
        {
            lock ( m_oLockObject )
            {
                // On an empty list Count-1 is -1, so the index stays at 0 and the move does
                // nothing.
                if ( m_nCurrentSelection < ( m_alList.Count - 1 ) )
                {   // OK
                    m_nCurrentSelection++;
                }
            }
        }

        /// <summary>
        /// Moves current selection to previous element if possible.
        /// </summary>
        public void MovePrev()
        {
            lock ( m_oLockObject )
            {
                if ( m_nCurrentSelection > 0 )
                {   // OK
                    --m_nCurrentSelection;
                }
            }
        }

        /// <summary>
        /// Checks if current pointer is at first element.
        /// </summary>
        /// <returns>Checks if current pointer is at first element</returns>
        public bool IsBegin()
        {
            lock ( m_oLockObject )
            {
                return ( m_nCurrentSelection == 0 );
            }
        }

        /// <summary>
        /// Checks if current pointer is at end of list.
        /// </summary>
        /// <returns>Checks if current pointer is at end of list</returns>
        public bool IsEnd()
        {
            lock ( m_oLockObject )
            {
                // For an empty list this compares 0 with -1 and returns false, while IsBegin
                // returns true.
                return ( m_nCurrentSelection == ( m_alList.Count - 1 ) );
            }
        }

        // private section

        /// <summary>
        /// Deletes all collection elements.
        /// </summary>
        private void ClearPrv()
        {
            // Reset before clearing so the index is never left beyond the new end of the list.
            m_nCurrentSelection = 0;
            m_alList.Clear();
        }

        /// <summary>
        /// Adds elements at end of list. NOT Thread safe!!!
        /// </summary>
        /// <param name="i_oElements">elements to add</param>
        /// <exception cref="CInvalidArgumentException">if i_oElements is null</exception>
        private void AppendPrv( object[] i_oElements )
        {
            CUfxAssert.IsNotNull( i_oElements );

            for ( int i = 0;i < i_oElements.Length;i++ )
            {
                // Null entries inside the array are accepted here, unlike the single-element
                // Append, so p_oCurrent may return null for a non-empty list.
                m_alList.Add( i_oElements[ i ] );
            }
        }

        private readonly ArrayList m_alList = new ArrayList();
        private          int       m_nCurrentSelection;
        private readonly object           m_oLockObject = new object();
    }
}
