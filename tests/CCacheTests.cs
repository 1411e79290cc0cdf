/*
 * Exercises CCache as a store of objects keyed by id, where a null object can be recorded on
 * purpose and each object can be taken out only once. Find reads an entry without removing it. Get
 * and GetAll remove what they return. The second test covers the arguments the cache refuses.
 */
using System;
using System.Collections;
using Telviro.Common.Base.Collections;
using Telviro.Common.Base.CoreUtils;
using Xunit;

namespace Telviro.Common.Base.Tests
{
    /// <summary>
    /// Testy pamieci podrecznej CCache.
    /// </summary>
    public class CCacheTests
    {
        [Fact]
        public void PutFindGetAndGetAllTakeEachObjectOnce()
        {
            CCache oCache = new CCache( 2 );
            oCache.Put( 1, "a" );
            oCache.Put( 2, "b" );
            // PutNull records id 3 with a null object. Find then reports it as present with a null
            // result, which tells it apart from the missing id 4.
            oCache.PutNull( 3 );

            object oFound;
            Assert.True( oCache.Find( 1, out oFound ) );
            Assert.Equal( "a", oFound );
            Assert.True( oCache.Find( 3, out oFound ) );
            Assert.Null( oFound );
            Assert.False( oCache.Find( 4, out oFound ) );
            Assert.Equal( 3, oCache.p_nCount );

            // Get removes the entry. A second Get for id 1 returns null and Contains becomes
            // false, while id 2 is untouched.
            Assert.Equal( "a", oCache.Get( 1 ) );
            Assert.Null( oCache.Get( 1 ) );
            Assert.False( oCache.Contains( 1 ) );
            Assert.True( oCache.Contains( 2 ) );

            // The list already holds "old", yet only two items are in it afterwards. So GetAll
            // replaces the list contents with the stored objects, including the null one, and
            // leaves the cache empty.
            ArrayList alObjects = new ArrayList { "old" };
            oCache.GetAll( alObjects );
            Assert.Equal( 2, alObjects.Count );
            Assert.True( alObjects.Contains( "b" ) );
            Assert.True( alObjects.Contains( null ) );
            Assert.Equal( 0, oCache.p_nCount );
        }

        [Fact]
        public void RefusesNullObjectRepeatedIdAndNegativeCapacity()
        {
            Assert.Throws<CInvalidArgumentException>( () => new CCache( -1 ) );

            // A capacity of zero is allowed; only a negative one is refused.
            CCache oCache = new CCache( 0 );
            Assert.Throws<CInvalidArgumentException>( () => oCache.Put( 1, null ) );
            Assert.Throws<CInvalidArgumentException>( () => oCache.GetAll( null ) );
            oCache.Put( 1, "a" );
            // xUnit's Throws matches the exact type, so a repeated id raises a plain
            // ArgumentException here rather than CInvalidArgumentException.
            Assert.Throws<ArgumentException>( () => oCache.Put( 1, "b" ) );
            Assert.Throws<ArgumentException>( () => oCache.PutNull( 1 ) );
        }
    }
}
