using System;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.Base.Collections
{
    /// <summary>
    /// Parameters container. Object accepts not null key and any value objects.
    /// </summary>
    public class CParamsContainer_StringKey : CParamsContainer
    {
        /// <summary>
        /// Initialized to true, but both constructors overwrite it with their argument.
        /// </summary>
        private readonly bool  m_bCaseSensitiveKey = true;

        /// <summary>
        /// Constructs CParamsContainer with m_bForceParamsDeclarations as true
        /// </summary>
        /// <param name="i_nInitCapacity"> Initial capacity </param>
        /// <param name="i_bSensitiveValueSetting"> If true then value is set as changed only when it differs from defaults</param>
        /// <param name="i_bCaseSensitiveKey"> If true then key string parameter conversion is case sensitive</param>
        public CParamsContainer_StringKey
          ( int i_nInitCapacity, bool i_bSensitiveValueSetting, bool i_bCaseSensitiveKey )
          : base( i_nInitCapacity, i_bSensitiveValueSetting )
        {
            // When false, string keys are turned to upper case before reaching the base container,
            // so "abc" and "ABC" name one parameter.
            m_bCaseSensitiveKey = i_bCaseSensitiveKey;
        }

        /// <summary>
        /// Constructs CParamsContainer
        /// </summary>
        /// <param name="i_nInitCapacity"> Initial capacity </param>
        /// <param name="i_bSensitiveValueSetting"> If true then value is set as changed only when it differs from defaults</param>
        /// <param name="i_bForceParamsDeclarations"> Checks if Add and Set functions are called in value manipulation object. </param>
        public CParamsContainer_StringKey( int     i_nInitCapacity
                                         , bool    i_bSensitiveValueSetting
                                         , bool    i_bForceParamsDeclarations
                                         , bool    i_bCaseSensitiveKey )
          : base( i_nInitCapacity, i_bSensitiveValueSetting, i_bForceParamsDeclarations )
        {
            m_bCaseSensitiveKey = i_bCaseSensitiveKey;
        }

        /// <summary>
        /// Adds non null object to container
        /// </summary>
        /// <param name="i_oId"> Key object (not null)</param>
        /// <param name="i_oParam"> Element to add</param>
        /// <exception cref="CInvalidArgumentException">throws when i_oId or i_oParam are null</exception>
        public override void AddParam( object i_oId, object i_oParam )
        {
            // The key is transformed before the base call so every operation sees the same
            // normalized key.
            object oId = TransformId( i_oId );
            base.AddParam( oId, i_oParam );
        }

        /// <summary>
        /// Adds null object to container
        /// Thread safe.
        /// </summary>
        /// <param name="i_oId"> Key object (not null) to add.</param>
        /// <exception cref="CInvalidArgumentException">throws when i_oId is null.</exception>
        public override void AddParam( object i_oId )
        {
            object oId = TransformId( i_oId );
            base.AddParam( oId );
        }

        /// <summary>
        /// Sets object
        /// </summary>
        /// <param name="i_oId"> Key object (not null) in container</param>
        /// <param name="i_oParam"> Element value to set.</param>
        /// <returns> If value was changed.</returns>
        /// <exception cref="CInvalidArgumentException">throws when i_oId is null.</exception>
        public override bool SetParam( object i_oId, object i_oParam )
        {
            object oId = TransformId( i_oId );
            return base.SetParam( oId, i_oParam );
        }

        /// <summary>
        /// Clears element value
        /// Thread safe.
        /// </summary>
        /// <param name="i_oId"> Key object (not null) in element</param>
        /// <returns> if value was changed</returns>
        /// <exception cref="CInvalidArgumentException">throws when i_oId is null.</exception>
        public override bool ClearParam( object i_oId )
        {
            object oId = TransformId( i_oId );
            return base.ClearParam( oId );
        }

        /// <summary>
        /// Retrieves element
        /// Thread safe
        /// </summary>
        /// <param name="i_oId"> Param Id </param>
        /// <param name="o_oParam"> Element value </param>
        /// <exception cref="CInvalidArgumentException">Gdy i_oId jest nullem</exception>
        public override bool GetParam( object i_oId, out object o_oParam )
        {
            object oId = TransformId( i_oId );

            return base.GetParam( oId, out o_oParam );
        }

        // -- UTILITY --

        private object TransformId( object i_oId )
        {
            // Null is passed on so the base container raises its own null-key error.
            if ( i_oId == null )
            {
                return null;
            }

            if ( m_bCaseSensitiveKey )
            {
                return i_oId;
            }

            string s = i_oId as string;
            if ( s == null )
            {
                // Keys that are not strings are passed on unchanged, even when keys are not case
                // sensitive.
                return i_oId;
            }

            return s.ToUpperInvariant();
        }
    }
}
