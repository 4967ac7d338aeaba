#pragma warning disable 1591

namespace GameDreamFactoryAndroid {
	
	
	/// <summary>Helper class to retrieve and validate resource identifiers.</summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		/// <summary>Lookup utilities used to retrive and validate resource identifiers.</summary>
		public class Attribute {
			
			static Attribute() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		/// <summary>Lookup utilities used to retrive and validate resource identifiers.</summary>
		public class Drawable {
            /// <summary>A resource identifier variable.</summary>
            public const int Icon = 2130771968;

            /// <summary>A resource identifier variable.</summary>
            public const int Splash = 2130771969;
			
			static Drawable() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		/// <summary>Lookup utilities used to retrive and validate resource identifiers.</summary>
		public class String {
            /// <summary>A resource identifier variable.</summary>
            public const int ApplicationName = 2130837504;

            /// <summary>A resource identifier variable.</summary>
            public const int Hello = 2130837505;
			
			static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		/// <summary>Lookup utilities used to retrive and validate resource identifiers.</summary>
		public class Style {
            /// <summary>A resource identifier variable.</summary>
            public const int Theme_Splash = 2130903040;
			
			static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
