/*
 * Exercises two dictionaries that create a value only for a missing key. CUfxDictionary takes a
 * creation delegate; CUfxDictionaryEx builds a new instance of the value type itself.
 */
using System.Collections;
using Telviro.Common.Base.Collections;
using Xunit;

namespace Telviro.Common.Base.Tests
{
    /// <summary>
    /// Testy slownikow CUfxDictionary i CUfxDictionaryEx.
    /// </summary>
    public class CUfxDictionaryTests
    {
        [Fact]
        public void FindOrCreateNewCallsTheDelegateOnlyOnAMiss()
        {
            CUfxDictionary<int, string> oDictionary = new CUfxDictionary<int, string>( 2 );
            // On a miss Find returns null, the default for a string value.
            Assert.Null( oDictionary.Find( 1 ) );

            int nCalls = 0;
            CUfxDictionary<int, string>.DCreateValue delCreate = () =>
            {
                nCalls++;
                return "one";
            };
            Assert.Equal( "one", oDictionary.FindOrCreateNew( 1, delCreate ) );
            Assert.Equal( "one", oDictionary.FindOrCreateNew( 1, delCreate ) );
            // The second FindOrCreateNew finds the stored value, so the delegate has run once.
            Assert.Equal( 1, nCalls );
            Assert.Equal( "one", oDictionary.Find( 1 ) );
        }

        [Fact]
        public void DictionaryExCreatesDefaultValues()
        {
            CUfxDictionaryEx<string, ArrayList> oDictionary = new CUfxDictionaryEx<string, ArrayList>( 2 );
            ArrayList alCreated = oDictionary.FindOrCreateNew( "a" );
            Assert.NotNull( alCreated );
            // The value created for "a" is stored and returned again, not recreated.
            Assert.Same( alCreated, oDictionary.FindOrCreateNew( "a" ) );

            oDictionary.AddNew( "b" );
            Assert.NotNull( oDictionary.Find( "b" ) );
            // AddNew gives "b" its own new list, distinct from the one created for "a".
            Assert.NotSame( alCreated, oDictionary.Find( "b" ) );
        }
    }
}
