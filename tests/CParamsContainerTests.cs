/*
 * Exercises CParamsContainer, which maps declared keys to values, tracks which ones have changed
 * and walks all or only the changed parameters. The second constructor argument decides whether
 * setting an equal value counts. An optional third argument set to false lets SetParam create keys
 * that were never declared. The walk methods keep a current position that GetCurrent reads.
 */
using System;
using System.Collections;
using System.Threading;
using Telviro.Common.Base.Collections;
using Telviro.Common.Base.CoreUtils;
using Xunit;

namespace Telviro.Common.Base.Tests
{
    /// <summary>
    /// Testy kontenera parametrow CParamsContainer.
    /// </summary>
    public class CParamsContainerTests
    {
        [Fact]
        public void AddSetClearAndGetParams()
        {
            // With false as the second argument, SetParam returns true even when the new value
            // equals the old one.
            CParamsContainer oParams = new CParamsContainer( 4, false );
            oParams.AddParam( "a", 1 );
            oParams.AddParam( "b" );
            Assert.True( oParams.SetParam( "b", 2 ) );
            Assert.True( oParams.SetParam( "b", 2 ) );
            // Clearing keeps the key declared. GetParam still returns true, with a null value,
            // while the undeclared "c" returns false.
            Assert.True( oParams.ClearParam( "a" ) );

            object oValue;
            Assert.True( oParams.GetParam( "a", out oValue ) );
            Assert.Null( oValue );
            Assert.True( oParams.GetParam( "b", out oValue ) );
            Assert.Equal( 2, oValue );
            Assert.False( oParams.GetParam( "c", out oValue ) );
        }

        [Fact]
        public void SensitiveSettingCountsOnlyADifferentValue()
        {
            CParamsContainer oParams = new CParamsContainer( 4, true );
            oParams.AddParam( "a", 1 );
            // With true, setting the same value 1 reports no change, and only the different value
            // 2 does.
            Assert.False( oParams.SetParam( "a", 1 ) );
            Assert.True( oParams.SetParam( "a", 2 ) );
            Assert.True( oParams.ClearParam( "a" ) );
        }

        [Fact]
        public void DeclarationsAndKeysAreChecked()
        {
            // The two-argument constructor requires declaration. Setting or clearing the
            // undeclared "b" throws, and so does declaring "a" twice.
            CParamsContainer oForced = new CParamsContainer( 4, false );
            oForced.AddParam( "a", 1 );
            Assert.Throws<InvalidOperationException>( () => oForced.AddParam( "a", 2 ) );
            Assert.Throws<InvalidOperationException>( () => oForced.SetParam( "b", 1 ) );
            Assert.Throws<InvalidOperationException>( () => oForced.ClearParam( "b" ) );
            Assert.Throws<CInvalidArgumentException>( () => oForced.AddParam( null ) );
            // A null key and a null initial value are both refused.
            Assert.Throws<CInvalidArgumentException>( () => oForced.AddParam( "c", null ) );

            object oValue;
            Assert.Throws<CInvalidArgumentException>( () => oForced.GetParam( null, out oValue ) );

            // With false as the third argument, SetParam creates "b" without AddParam. The key
            // then counts as declared, so a later AddParam for it throws.
            CParamsContainer oFree = new CParamsContainer( 4, false, false );
            Assert.True( oFree.SetParam( "b", 1 ) );
            Assert.True( oFree.GetParam( "b", out oValue ) );
            Assert.Equal( 1, oValue );
            Assert.Throws<InvalidOperationException>( () => oFree.AddParam( "b" ) );
        }

        [Fact]
        public void WalksAllParamsAndOnlyChangedOnes()
        {
            CParamsContainer oParams = new CParamsContainer( 4, true );
            oParams.AddParam( "a", 1 );
            oParams.AddParam( "b", 2 );
            // Declaring parameters with values already marks the container as changed.
            Assert.True( oParams.IsChanged() );

            oParams.ResetChangesFlag();
            Assert.False( oParams.IsChanged() );
            // After a reset no parameter counts as changed, so MoveFirstChanged finds nothing.
            Assert.False( oParams.MoveFirstChanged() );

            oParams.SetParam( "b", 3 );
            Assert.True( oParams.IsChanged() );

            object oId;
            object oValue;
            // Only "b", set to 3 after the reset, is visited by the changed walk, which ends after
            // that one item.
            Assert.True( oParams.MoveFirstChanged() );
            Assert.True( oParams.GetCurrent( out oId, out oValue ) );
            Assert.Equal( "b", oId );
            Assert.Equal( 3, oValue );
            Assert.False( oParams.MoveNextChanged() );

            Hashtable htSeen = new Hashtable();
            // MoveFirst and MoveNext visit every parameter. Hashtable.Add throws on a repeated
            // key, so the loop also checks that no parameter is visited twice.
            for ( bool bMore = oParams.MoveFirst();bMore;bMore = oParams.MoveNext() )
            {
                Assert.True( oParams.GetCurrent( out oId, out oValue ) );
                htSeen.Add( oId, oValue );
            }
            Assert.Equal( 2, htSeen.Count );
            Assert.Equal( 1, htSeen[ "a" ] );

            // A reset walks the parameters while another thread keeps adding them.
            Thread oAdder = new Thread( () =>
            {
                for ( int i = 0;i < 20000;i++ )
                {
                    oParams.AddParam( i, i );
                }
            } );
            // The loop passes if ResetChangesFlag keeps running without throwing while the other
            // thread adds 20000 parameters. It asserts nothing about the final flags.
            oAdder.Start();
            while ( oAdder.IsAlive )
            {
                oParams.ResetChangesFlag();
            }
            oAdder.Join();
        }

        [Fact]
        public void WalkingAnEmptyContainerFindsNothing()
        {
            CParamsContainer oParams = new CParamsContainer( 0, false );
            Assert.False( oParams.MoveFirst() );
            Assert.False( oParams.MoveFirstChanged() );
            // On an empty container MoveFirst returns false, and a MoveNext called after it throws
            // instead of returning false.
            Assert.Throws<CInvalidArgumentException>( () => oParams.MoveNext() );
        }
    }
}
