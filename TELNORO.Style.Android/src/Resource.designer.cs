#pragma warning disable 1591

namespace TELNORO.Style.Android {
	
	
	/// <summary>
	/// The resource ids of the style library: its fonts (res/font, read through UITheme.Font) and
	/// the support library's spinner item layout.
	/// </summary>
	public partial class Resource {
		
		public partial class Font {
			
			public const int FontAwesomeBrandsRegular = 2131296256;
			
			public const int FontAwesomeDuotoneSolid = 2131296257;
			
			public const int FontAwesomeFreeRegular = 2131296258;
			
			public const int FontAwesomeFreeSolid = 2131296259;
			
			public const int FontAwesomeProLight = 2131296260;
			
			public const int FontAwesomeProRegular = 2131296261;
			
			public const int FontAwesomeProSolid = 2131296262;
			
			public const int MontserratBold = 2131296263;
			
			public const int MontserratExtraLight = 2131296264;
			
			public const int RobotoBold = 2131296265;
			
			public const int RobotoBoldItalic = 2131296266;
			
			public const int RobotoItalic = 2131296267;
			
			public const int RobotoRegular = 2131296268;
		}
		
		public partial class Layout {
			
			public const int support_simple_spinner_dropdown_item = 2131427328;
		}
	}
}
#pragma warning restore 1591
