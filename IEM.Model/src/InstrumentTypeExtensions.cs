using System;
using System.ComponentModel;
using System.Reflection;

namespace IEM.Model {
    public static class InstrumentTypeExtensions {
        /// <summary>
        /// True only for the three HiSeq members listed; any other instrument type, including ones
        /// added to the enum later, returns false.
        /// </summary>
        public static bool IsHiSeq( this InstrumentType instrumentType ) {
            return instrumentType == InstrumentType.HiSeq1000_2000 || instrumentType == InstrumentType.HiSeq1500_2500 || instrumentType == InstrumentType.HiSeq3000_4000; 
        }

        /// <summary>
        /// Falls back to ToString when the value has no DescriptionAttribute, so undescribed
        /// members show their identifier.
        /// </summary>
        public static string GetDescription<T>( this T enumerationValue ) where T : struct {

			Type type = enumerationValue.GetType();

			//Tries to find a DescriptionAttribute for a potential friendly name
			//for the enum
			MemberInfo[] memberInfo = type.GetMember( enumerationValue.ToString() );
			if ( memberInfo != null && memberInfo.Length > 0 ) {
			object[] attribs = memberInfo[ 0 ].GetCustomAttributes( typeof( DescriptionAttribute ), false );

				if ( attribs != null && attribs.Length > 0 ) {
					//Pull out the description value
					return ( ( DescriptionAttribute )attribs[ 0 ] ).Description;
				}
			}
			//If we have no description attribute, just return the ToString of the enum
			return enumerationValue.ToString();
		}

		/// <summary>
		/// Matching is exact and case-sensitive against each field's first DescriptionAttribute;
		/// members without a description can never be parsed here.
		/// </summary>
		public static InstrumentType ParseFromDescription( string description ) {
			var fields = typeof( InstrumentType ).GetFields();
			foreach ( FieldInfo f in fields ) {
				var atts = ( DescriptionAttribute[] )f.GetCustomAttributes( typeof( DescriptionAttribute ), false );

				if ( atts != null && atts.Length > 0 && atts[ 0 ].Description == description ) {
					// Parsing by field name turns the matching field back into its enum value.
					return ( InstrumentType )Enum.Parse( typeof( InstrumentType ), f.Name );
				}
			}
			// An unknown description throws rather than falling back to a default value.
			throw new Exception( "Not found" );
		}
	}
}
