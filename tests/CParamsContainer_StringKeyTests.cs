/*
 * Exercises CParamsContainer_StringKey, whose extra constructor argument chooses between
 * case-insensitive and case-sensitive matching of string keys. The four-argument constructor also
 * takes the setting that allows undeclared keys.
 */
using System;
using Telviro.Common.Base.Collections;
using Telviro.Common.Base.CoreUtils;
using Xunit;

namespace Telviro.Common.Base.Tests
{
    /// <summary>
    /// Testy kontenera parametrow z kluczami tekstowymi CParamsContainer_StringKey.
    /// </summary>
    public class CParamsContainer_StringKeyTests
    {
        [Fact]
        public void CaseInsensitiveKeysNameOneParam()
        {
            // A third argument of false makes keys case-insensitive, so "Name", "NAME" and "name"
            // all reach the same parameter. Declaring "nAmE" therefore counts as a repeat.
            CParamsContainer_StringKey oParams = new CParamsContainer_StringKey( 4, false, false );
            oParams.AddParam( "Name", 1 );
            Assert.True( oParams.SetParam( "NAME", 2 ) );

            object oValue;
            Assert.True( oParams.GetParam( "name", out oValue ) );
            Assert.Equal( 2, oValue );
            Assert.Throws<InvalidOperationException>( () => oParams.AddParam( "nAmE" ) );

            // Keys that are not strings, such as the integer 7, are still accepted and found by
            // equality.
            oParams.AddParam( 7, "x" );
            Assert.True( oParams.GetParam( 7, out oValue ) );
            Assert.Equal( "x", oValue );
            Assert.Throws<CInvalidArgumentException>( () => oParams.ClearParam( null ) );
        }

        [Fact]
        public void BothConstructorsKeepTheirCaseAndDeclarationSettings()
        {
            object oValue;
            // With true the match is case-sensitive, so "NAME" does not find "Name".
            CParamsContainer_StringKey oSensitive = new CParamsContainer_StringKey( 4, false, true );
            oSensitive.AddParam( "Name", 1 );
            Assert.False( oSensitive.GetParam( "NAME", out oValue ) );

            // The fourth argument set to false lets SetParam create "name" undeclared. Clearing it
            // through "Name" works because this instance matches regardless of case.
            CParamsContainer_StringKey oFree = new CParamsContainer_StringKey( 4, false, false, false );
            Assert.True( oFree.SetParam( "name", 1 ) );
            Assert.True( oFree.ClearParam( "Name" ) );
            Assert.True( oFree.GetParam( "NAME", out oValue ) );
            Assert.Null( oValue );
        }
    }
}
