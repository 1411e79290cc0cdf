/*
 * Exercises CStateMap as a set of directed routes between states, where only added pairs pass
 * CheckRoute. There is no reverse route and no implicit self-route, and null states are refused.
 */
using Telviro.Common.Base.Collections;
using Telviro.Common.Base.CoreUtils;
using Xunit;

namespace Telviro.Common.Base.Tests
{
    /// <summary>
    /// Testy mapy przejsc CStateMap.
    /// </summary>
    public class CStateMapTests
    {
        [Fact]
        public void ChecksOnlyAddedRoutes()
        {
            CStateMap oMap = new CStateMap();
            oMap.AddRoute( "idle", "run" );
            oMap.AddRoute( "idle", "stop" );

            Assert.True( oMap.CheckRoute( "idle", "run" ) );
            Assert.True( oMap.CheckRoute( "idle", "stop" ) );
            Assert.False( oMap.CheckRoute( "idle", "idle" ) );
            Assert.False( oMap.CheckRoute( "run", "idle" ) );
            Assert.Throws<CInvalidArgumentException>( () => oMap.AddRoute( "idle", null ) );
            Assert.Throws<CInvalidArgumentException>( () => oMap.CheckRoute( null, "run" ) );
        }
    }
}
