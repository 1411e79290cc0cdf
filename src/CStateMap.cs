using System;
using System.Collections;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Collections;

namespace Telviro.Common.Base.Collections
{
    /// <summary>
    /// Maps each start element to the list of end elements it may move to; a start element can have
    /// several targets and the same target may be listed more than once.
    /// </summary>
    public class CStateMap
    {
        /// <summary>
        /// Add aceess to element.
        /// </summary>
        /// <param name="i_oStartElement">initial element</param>
        /// <param name="i_oEndElement">final  element</param>
        /// <exception cref="CInvalidArgumentException">when initial or final element is null</exception>
        public void AddRoute( object i_oStartElement, object i_oEndElement )
        {
            // check for key
            CUfxAssert.IsNotNull( i_oStartElement );
            // check for value
            CUfxAssert.IsNotNull( i_oEndElement );

            // Lookup and insertion of a new list share one lock, so two threads adding the first
            // route for a start element cannot both create a list.
            lock ( m_oLockObject )
            {
                ArrayList alList = GetList( i_oStartElement );

                if ( alList == null )
                {   // first value?
                    alList = new ArrayList();
                    // The list is registered before the end element is added, so the map never
                    // holds a start key without its list.
                    m_htStateMap.Add( i_oStartElement, alList );
                }
                // add element
                alList.Add( i_oEndElement );
            }
        }

        /// <summary>
        /// Checks if access is possible
        /// </summary>
        /// <param name="i_oStartElement">initial element</param>
        /// <param name="i_oEndElement">final  element</param>
        /// <exception cref="CInvalidArgumentException">when initial or final element is null</exception>
        public bool CheckRoute( object i_oStartElement, object i_oEndElement )
        {
            // check for key
            CUfxAssert.IsNotNull( i_oStartElement );
            // check for value
            CUfxAssert.IsNotNull( i_oEndElement );

            // The read takes the same lock as AddRoute, since ArrayList is not safe to read while
            // another thread appends.
            lock ( m_oLockObject )
            {
                ArrayList alList = GetList( i_oStartElement );
                // initial element has not any access
                if ( alList == null )
                {
                    // A start element never passed to AddRoute has no routes at all.
                    return false;
                }

                // check if access is added
                return alList.IndexOf( i_oEndElement ) >= 0;
            }
        }

        // private section

        /// <summary>
        /// Returns list of elements
        /// </summary>
        /// <exception cref="CInvalidArgumentException">when param is null</exception>
        private ArrayList GetList( object i_oStartElement )
        {
            // Callers must already hold m_oLockObject; GetList itself takes no lock.
            CUfxAssert.IsNotNull( i_oStartElement );

            if ( m_htStateMap.ContainsKey( i_oStartElement ) )
            {
                // Every value stored in m_htStateMap is an ArrayList, so this cast holds for any
                // key added through AddRoute.
                return (ArrayList)m_htStateMap[ i_oStartElement ];
            }

            return null;
        }

        /// <summary>
        /// Keys and end elements are compared with their Equals and GetHashCode, so route checks
        /// depend on those for the stored objects.
        /// </summary>
        private readonly Hashtable m_htStateMap = new Hashtable();
        private readonly object            m_oLockObject = new object();
    }
}
