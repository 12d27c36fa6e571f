/*
 * Holds the app-wide styling values that the UI kit reads instead of literals: style resource
 * names, activity configuration, font resource ids, text sizes, spacing sizes, colours and Font
 * Awesome glyph strings. TextSize, Size and Color repeat the same sub-paths (Content, Table,
 * NavigationBar, EditText, Button). A component therefore finds its text size, spacing and colour
 * under matching names, as the risk assessment row does with UITheme.Color.Theme and
 * UITheme.Size.BorderWidth. Values that attribute arguments must accept are const. Resource ids,
 * colours and the orientation are static and are fixed when their nested class is first touched.
 */
using Android.Content.Res;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;

namespace TELNORO.Style.Android
{
    public class UITheme
    {
        /// <summary>
        /// Style resource references are kept as const strings so they can appear in attribute
        /// arguments such as an activity's Theme. Each one must name a style declared in the app's
        /// resources.
        /// </summary>
        public const string App = "@style/AppTheme";
        public const string Transparent = "@style/ThemeTransparent";
        public const string TransparentMaterialComponentsLightNoActionBar = "@style/ThemeTransparentMaterialComponentsLightNoActionBar";
        public const string TransparentMaterialComponentsLightDarkActionBar = "@style/ThemeTransparentMaterialComponentsLightDarkActionBar";
        public const string TransparentAppCompatLightDarkActionBar = "@style/ThemeTransparentAppCompatLightDarkActionBar";

        public class Configuration
        {
            /// <summary>
            /// StateHidden keeps the soft keyboard closed when the window opens. AdjustPan shifts
            /// the window to keep the focused field visible instead of resizing the layout. Being
            /// const, it can be passed to an activity attribute.
            /// </summary>
            public const SoftInput WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan;

            /// <summary>
            /// This flag union lists the configuration changes an activity declares it handles
            /// itself. When declared in the manifest, Android calls OnConfigurationChanged for
            /// these changes instead of destroying and recreating the activity, so rotation or font
            /// scaling keeps the same activity instance. Removing a flag brings back recreation for
            /// that change.
            /// </summary>
            public const ConfigChanges ConfigChangesAll = ConfigChanges.Mcc |
                                                          ConfigChanges.Mnc |
                                                          ConfigChanges.Locale |
                                                          ConfigChanges.Touchscreen |
                                                          ConfigChanges.Keyboard |
                                                          ConfigChanges.KeyboardHidden |
                                                          ConfigChanges.Navigation |
                                                          ConfigChanges.Orientation |
                                                          ConfigChanges.ScreenLayout |
                                                          ConfigChanges.UiMode |
                                                          ConfigChanges.ScreenSize |
                                                          ConfigChanges.SmallestScreenSize |
                                                          ConfigChanges.Density |
                                                          ConfigChanges.LayoutDirection |
                                                          ConfigChanges.ColorMode |
                                                          ConfigChanges.FontScale;

            /// <summary>
            /// Unlike the consts above, this is a property, so it cannot be an attribute argument
            /// and has to be applied in code. Its initializer runs once, when Configuration is
            /// first accessed. On a device Xamarin.Essentials reports as a tablet it is Unspecified
            /// and the system picks the orientation; on every other idiom it is Portrait. The
            /// setter replaces it for later readers.
            /// </summary>
            public static ScreenOrientation Orientation
            {
                get;
                set;
            } = Xamarin.Essentials.DeviceInfo.Idiom == Xamarin.Essentials.DeviceIdiom.Tablet ? ScreenOrientation.Unspecified : ScreenOrientation.Portrait;
        }

        /// <summary>
        /// Font resource ids from Resource.Font. They are static readonly rather than const, so
        /// they are read when Font is first accessed and cannot appear in attribute arguments.
        /// </summary>
        public class Font
        {
            public static readonly int DEFAULT = Resource.Font.RobotoRegular;
            public static readonly int DEFAULT_BOLD = Resource.Font.RobotoBold;
            public static readonly int DEFAULT_ITALIC = Resource.Font.RobotoItalic;
            public static readonly int DEFAULT_BOLD_ITALIC = Resource.Font.RobotoBoldItalic;
            
            /// <summary>
            /// These typefaces supply the glyphs for the TextIcon.FontAwesome strings. Those
            /// strings use private-use code points that text fonts generally leave blank, so a
            /// label showing one needs one of these fonts set.
            /// </summary>
            public static readonly int FONT_AWESOME_PRO_REGULAR = Resource.Font.FontAwesomeProRegular;
            public static readonly int FONT_AWESOME_PRO_LIGHT = Resource.Font.FontAwesomeProLight;
            public static readonly int FONT_AWESOME_PRO_SOLID = Resource.Font.FontAwesomeProSolid;
            public static readonly int FONT_AWESOME_BRANDS_REGULAR = Resource.Font.FontAwesomeBrandsRegular;
            public static readonly int FONT_AWESOME_DUOTONE_SOLID = Resource.Font.FontAwesomeDuotoneSolid;
            public static readonly int FONT_AWESOME_FREE_REGULAR = Resource.Font.FontAwesomeFreeRegular;
            public static readonly int FONT_AWESOME_FREE_SOLID = Resource.Font.FontAwesomeFreeSolid;

            public static readonly int MONTSERRAT_BOLD = Resource.Font.MontserratBold;
            public static readonly int MONTSERRAT_EXTRA_LIGHT = Resource.Font.MontserratExtraLight;
        }

        /// <summary>
        /// Plain integer sizes; the unit is applied by whatever code receives them. Each value is
        /// its own literal, so Content.Cell.Text does not follow Content.Text or Small even though
        /// all are 14.
        /// </summary>
        public class TextSize
        {
            public const int Small = 14;
            public const int Medium = 18;
            public const int Large = 22;

            public class Content
            {
                public const int Text = 14;

                public class Cell
                {
                    public const int Text = 14;
                }
            }

            /// <summary>
            /// Table.Cell.Title is 18, above Text and Subtitle at 14, which gives a table cell's
            /// title the same size as Medium.
            /// </summary>
            public class Table
            {
                public const int SectionTitle = 14;

                public class Cell
                {
                    public const int Title = 18;
                    public const int Text = 14;
                    public const int Subtitle = 14;
                }
            }

            public class NavigationBar
            {
                public const int Title = 18;
                public const int Subtitle = 14;
                /// <summary>
                /// Bar buttons use 25, larger than the 18 title and equal to Button.OvalIcon.Icon.
                /// The two are separate literals.
                /// </summary>
                public const int BarButton = 25;
            }

            public class EditText
            {
                public const int Title = 14;
                public const int PromptMessage = 12;

                public class Textbox
                {
                    public const int Icon = 22;
                    public const int Text = 14;
                }
            }

            public class Button
            {
                /// <summary>
                /// Title (15) sits between TitleSmall (14) and TitleMedium (18).
                /// Size.Button.Rectangle holds matching padding sets, though they are paired by
                /// name only.
                /// </summary>
                public class Rectangle
                {
                    public const int Title = 15;
                    public const int TitleSmall = 14;
                    public const int TitleMedium = 18;

                    public const int Icon = 22;
                }

                public class OvalIcon
                {
                    public const int Icon = 25;
                }
            }
        }

        /// <summary>
        /// Spacing and radius values, laid out in the same nested paths as TextSize. PageMargin,
        /// Content.PaddingX/Y, Form.PaddingX/Y and Table.PaddingX all equal 25 as separate
        /// literals, so changing the page inset everywhere means editing each one.
        /// </summary>
        public class Size
        {
            public const int PageMargin = 25;
            public const int CornerRadius = 6;
            /// <summary>
            /// BorderWidth is the stroke width the risk assessment card passes to its container's
            /// background drawable.
            /// </summary>
            public const int BorderWidth = 2;
            

            public class Content
            {
                public const int PaddingX = 25;
                public const int PaddingY = 25;
                public const int ItemSpacingX = 30;
                public const int ItemSpacingY = 30;
                /// <summary>
                /// VerticalSpacingY and HorizontalSpacingX (10) are a tighter step than
                /// ItemSpacingX/Y (30) in the same group.
                /// </summary>
                public const int VerticalSpacingY = 10;
                public const int HorizontalSpacingX = 10;

                /// <summary>
                /// Cells use 15 vertical padding against 25 horizontal, so cell rows are shallower
                /// than page content padding.
                /// </summary>
                public class Cell
                {
                    public const int PaddingX = 25;
                    public const int PaddingY = 15;
                    public const int ItemSpacingX = 10;
                    public const int ItemSpacingY = 10;
                }
            }

            public class Form
            {
                public const int PaddingX = 25;
                public const int PaddingY = 25;
                public const int ItemSpacingX = 10;
                /// <summary>
                /// Forms separate fields by 30 vertically but only 10 horizontally, so stacked
                /// fields stand further apart than side-by-side ones.
                /// </summary>
                public const int ItemSpacingY = 30;
            }

            public class Table
            {
                public const int PaddingX = 25;
                public const int PaddingY = 15;
                /// <summary>
                /// SectionSpacingY (40) is the largest gap in the table set, eight times
                /// ItemSpacingX/Y (5).
                /// </summary>
                public const int SectionSpacingY = 40;
                public const int ItemSpacingX = 5;
                public const int ItemSpacingY = 5;
            }

            public class NavigationBar
            {
                /// <summary>
                /// The bar height of 72 is fixed. Items inside it are spaced 30 across and 6 down.
                /// </summary>
                public const int Height = 72;
                public const int PaddingX = 25;
                public const int ItemSpacingX = 30;
                public const int ItemSpacingY = 6;
            }

            public class EditText
            {
                public const int ItemSpacingX = 10;
                public const int ItemSpacingY = 10;
                public const int TitleSpacing = 16;
                public const int PromptMessageSpacing = 5;

                /// <summary>
                /// CornerRadius and BorderWidth here repeat Size.CornerRadius (6) and
                /// Size.BorderWidth (2) as literals, not references. The same holds for
                /// Button.Rectangle below.
                /// </summary>
                public class Textbox
                {
                    public const int PaddingX = 16;
                    public const int PaddingY = 18;
                    public const int CornerRadius = 6;
                    public const int BorderWidth = 2;
                }
            }

            public class Button
            {
                public const int ItemSpacingX = 10;
                public const int ItemSpacingY = 10;

                public class Rectangle
                {
                    /// <summary>
                    /// There are three padding sets: default 18 by 18, Medium 8 by 3 and Small 7 by
                    /// 2. X is the horizontal inset and Y the vertical, following the naming used
                    /// throughout.
                    /// </summary>
                    public const int PaddingX = 18;
                    public const int PaddingY = 18;
                    public const int PaddingSmallX = 7;
                    public const int PaddingSmallY = 2;
                    public const int PaddingMediumX = 8;
                    public const int PaddingMediumY = 3;
                    public const int CornerRadius = 6;
                    public const int BorderWidth = 2;
                }
            }
        }

        /// <summary>
        /// This nested class is named Color, so inside UITheme the bare name Color means this
        /// class, not Android.Graphics.Color. That is why every field type and factory call is
        /// written as global::Android.Graphics.Color, and why Color.Subtitle and Color.Border
        /// further down read fields of this class. The fields are static readonly because a Color
        /// struct cannot be const.
        /// </summary>
        public class Color
        {
            /// <summary>
            /// Color.Rgb builds fully opaque colours from red, green and blue values of 0 to 255.
            /// Theme, for example, has no red, 86 green and 193 blue.
            /// </summary>
            public static readonly global::Android.Graphics.Color Theme = global::Android.Graphics.Color.Rgb(0, 86, 193);
            public static readonly global::Android.Graphics.Color PageBackground = global::Android.Graphics.Color.White;
            public static readonly global::Android.Graphics.Color Subtitle = global::Android.Graphics.Color.Rgb(169, 169, 169);
            public static readonly global::Android.Graphics.Color Selected = global::Android.Graphics.Color.Rgb(239, 76, 41);
            public static readonly global::Android.Graphics.Color Disabled = global::Android.Graphics.Color.Rgb(194, 194, 194);
            public static readonly global::Android.Graphics.Color Border = global::Android.Graphics.Color.Rgb(228, 228, 228);
            public static readonly global::Android.Graphics.Color Ripple = global::Android.Graphics.Color.Rgb(230, 230, 230);
            public static readonly global::Android.Graphics.Color Success = global::Android.Graphics.Color.Rgb(0, 207, 76);
            public static readonly global::Android.Graphics.Color Danger = global::Android.Graphics.Color.Rgb(254, 30, 22);
            public static readonly global::Android.Graphics.Color Warning = global::Android.Graphics.Color.Rgb(247, 172, 8);
            /// <summary>
            /// Red1 to Red5 keep red at 255 and lower green and blue together by 51 per step (204,
            /// 153, 102, 51, 0), fading from pale pink to pure red. Red6 then lowers red to 204 for
            /// a darker shade.
            /// </summary>
            public static readonly global::Android.Graphics.Color Red1 = global::Android.Graphics.Color.Rgb(255, 204, 204);
            public static readonly global::Android.Graphics.Color Red2 = global::Android.Graphics.Color.Rgb(255, 153, 153);
            public static readonly global::Android.Graphics.Color Red3 = global::Android.Graphics.Color.Rgb(255, 102, 102);
            public static readonly global::Android.Graphics.Color Red4 = global::Android.Graphics.Color.Rgb(255, 51, 51);
            public static readonly global::Android.Graphics.Color Red5 = global::Android.Graphics.Color.Rgb(255, 0, 0);
            public static readonly global::Android.Graphics.Color Red6 = global::Android.Graphics.Color.Rgb(204, 0, 0);
            /// <summary>
            /// Green1 to Green3 are separate shades rather than a ramp. Tabs pairs Green3 as a
            /// background with Green1 as its text.
            /// </summary>
            public static readonly global::Android.Graphics.Color Green1 = global::Android.Graphics.Color.Rgb(77, 164, 145);
            public static readonly global::Android.Graphics.Color Green2 = global::Android.Graphics.Color.Rgb(61, 220, 132);
            public static readonly global::Android.Graphics.Color Green3 = global::Android.Graphics.Color.Rgb(200, 235, 227);

            /// <summary>
            /// Derived fields copy the value of the field they name when their class initializes.
            /// Content.Cell.Background takes Content.Background, which takes PageBackground, so all
            /// are white; changing PageBackground's initializer changes all three, as well as
            /// Form.Background and several tab text colours.
            /// </summary>
            public class Content
            {
                public static readonly global::Android.Graphics.Color Background = PageBackground;
                public static readonly global::Android.Graphics.Color Text = global::Android.Graphics.Color.Black;

                public class Cell
                {
                    public static readonly global::Android.Graphics.Color Background = Content.Background;
                    public static readonly global::Android.Graphics.Color Text = Content.Text;
                }
            }

            /// <summary>
            /// Colours per tab state. Not started: Theme background with white text. In progress:
            /// Red1 background with Red6 text. Completed: Green3 background with Green1 text. Every
            /// selected state uses PageBackground (white) for its text, whatever the state's
            /// background.
            /// </summary>
            public class Tabs
            {
                public static readonly global::Android.Graphics.Color BackgroundNotStarted = Theme;
                public static readonly global::Android.Graphics.Color BackgroundInProgress = Red1;
                public static readonly global::Android.Graphics.Color BackgroundCompleted = Green3;

                public static readonly global::Android.Graphics.Color TextNotStarted = PageBackground;
                public static readonly global::Android.Graphics.Color TextInProgress = Red6;
                public static readonly global::Android.Graphics.Color TextCompleted = Green1;

                public static readonly global::Android.Graphics.Color TextSelectedNotStarted = PageBackground;
                public static readonly global::Android.Graphics.Color TextSelectedInProgress= PageBackground;
                public static readonly global::Android.Graphics.Color TextSelectedCompleted = PageBackground;
            }

            public class Form
            {
                public static readonly global::Android.Graphics.Color Background = PageBackground;
            }

            public class Table
            {
                /// <summary>
                /// Table pages use a light grey-lavender background (243, 242, 247), while
                /// Cell.Background is white, so cells stand out from the page.
                /// </summary>
                public static readonly global::Android.Graphics.Color Background = global::Android.Graphics.Color.Rgb(243, 242, 247);
                public static readonly global::Android.Graphics.Color SectionTitle = global::Android.Graphics.Color.Rgb(142, 142, 147);

                public class Cell
                {
                    public static readonly global::Android.Graphics.Color Background = global::Android.Graphics.Color.White;
                    public static readonly global::Android.Graphics.Color Title = global::Android.Graphics.Color.Black;
                    /// <summary>
                    /// Resolves to UITheme.Color.Subtitle, the grey 169, 169, 169.
                    /// </summary>
                    public static readonly global::Android.Graphics.Color Subtitle = Color.Subtitle ;
                    public static readonly global::Android.Graphics.Color Text = global::Android.Graphics.Color.Black;
                }
            }

            public class Toolbar
            {
                public static readonly global::Android.Graphics.Color Background = global::Android.Graphics.Color.Rgb(232, 232, 232);
            }

            public class NavigationBar
            {
                /// <summary>
                /// A darker variant of Theme's blue (0, 54, 118 against 0, 86, 193). The title,
                /// subtitle and bar buttons drawn on it are all white.
                /// </summary>
                public static readonly global::Android.Graphics.Color Background = global::Android.Graphics.Color.Rgb(0, 54, 118);
                public static readonly global::Android.Graphics.Color Title = global::Android.Graphics.Color.White;
                public static readonly global::Android.Graphics.Color Subtitle = global::Android.Graphics.Color.White;
                public static readonly global::Android.Graphics.Color BarButton = global::Android.Graphics.Color.White;
            }

            public class EditText
            {
                public static readonly global::Android.Graphics.Color Title = global::Android.Graphics.Color.Black;
                /// <summary>
                /// Same value as Color.Danger (254, 30, 22), copied when EditText initializes.
                /// </summary>
                public static readonly global::Android.Graphics.Color Danger = Color.Danger;

                public class Textbox
                {
                    public static readonly global::Android.Graphics.Color Icon = global::Android.Graphics.Color.Black;
                    /// <summary>
                    /// Placeholder grey at 125 is darker than TextDisabled, which is Disabled at
                    /// 194, so placeholder text and disabled text look different.
                    /// </summary>
                    public static readonly global::Android.Graphics.Color Placeholder = global::Android.Graphics.Color.Rgb(125,125,125);
                    public static readonly global::Android.Graphics.Color Text = global::Android.Graphics.Color.Black;
                    public static readonly global::Android.Graphics.Color TextDisabled = Disabled;
                    /// <summary>
                    /// Background and BackgroundDisabled are both white. Among these fields, a
                    /// disabled textbox differs from an enabled one only through TextDisabled.
                    /// </summary>
                    public static readonly global::Android.Graphics.Color Background = global::Android.Graphics.Color.White;
                    public static readonly global::Android.Graphics.Color BackgroundDisabled = global::Android.Graphics.Color.White;
                    public static readonly global::Android.Graphics.Color Border = Color.Border;
                    public static readonly global::Android.Graphics.Color Ripple = Color.Ripple;
                }
            }

            /// <summary>
            /// Button backgrounds follow the base colours: Theme normally, Selected (239, 76, 41)
            /// when selected, Disabled grey when disabled. Title and TitleDisabled are both white,
            /// so among these values a disabled button changes only its background.
            /// </summary>
            public class Button
            {
                public static readonly global::Android.Graphics.Color Background = Theme;
                public static readonly global::Android.Graphics.Color BackgroundSelected = Selected;
                public static readonly global::Android.Graphics.Color BackgroundDisabled = Disabled;
                public static readonly global::Android.Graphics.Color Title = global::Android.Graphics.Color.White;
                public static readonly global::Android.Graphics.Color TitleDisabled = global::Android.Graphics.Color.White;
                public static readonly global::Android.Graphics.Color Ripple = Color.Ripple;
            }
        }

        /// <summary>
        /// Glyph strings for the Font Awesome typefaces listed in Font. Each is a single escaped
        /// character in the private use area, and it shows the intended icon only in a label whose
        /// typeface is one of those fonts.
        /// </summary>
        public class TextIcon
        {
            public class FontAwesome
            {
                public const string SORT = "\uF0DC";
                
                public const string CHECK = "\uF00C";
                
                public const string TIMES = "\uF00D";
                
                public const string CALENDAR = "\uF073";
                
                public const string CAMERA = "\uF030";
                
                public const string VIDEO = "\uF03D";
                
                public const string MICROPHONE = "\uF130";
                
                public const string MICROPHONE_ALT = "\uF3C9";
                
                public const string PAPERCLIP = "\uF0C6";
                
                public const string ARROW_LEFT = "\uF060";
                
                public const string STOP = "\uF04D";
                
                public const string PLAY = "\uF04B";
                
                public const string REDO = "\uF01E";
                
                public const string PAUSE = "\uF04C";
                
                public const string FILE = "\uF15B";
                
                public const string EDIT = "\uF044";
                
                public const string TRASH = "\uF1F8";
                
                public const string TRASH_ALT = "\uF2ED";
                
                public const string PLUS = "\uF067";
                
                public const string FILE_SIGNATURE = "\uF573";
                
                public const string CLIPBOARD_CHECK = "\uF46C";
                
                public const string COG = "\uF013";
                
                public const string SIGN_OUT_ALT = "\uF2F5";
                
                /// <summary>
                /// CALENDAR_ALT holds the same code point as CALENDAR, so the two render the same
                /// glyph.
                /// </summary>
                public const string CALENDAR_ALT = "\uF073";
                
                public const string LIST_ALT = "\uF022";
                
                public const string FILE_ALT = "\uF15C";
                
                public const string FILTER = "\uF0B0";
                
                public const string HISTORY = "\uF1DA";
                
                public const string INFO_CIRCLE = "\uF05A";
                
                public const string SHIP = "\uF21A";
                
                public const string SYNC = "\uF021";
                
                public const string WIFI = "\uF1EB";
                
                public const string TRADEMARK = "\uF25C";
                
                public const string NETWORK_WIRED = "\uF6FF";
                
                public const string CLOUD = "\uF0C2";
                
                public const string FILE_SEARCH = "\uF865";
                
                public const string CHECK_CIRCLE = "\uF058";
                
                public const string FILE_TIMES = "\uF317";
                
                public const string QUESTION_CIRCLE = "\uF059";
                
                public const string FILE_EXCLAMATION = "\uF31A";
                
                public const string IMAGE = "\uF03E";
                
                public const string SORT_AMOUNT_DOWN_ALT = "\uF884";
                
                public const string CIRCLE = "\uF111";
                
                public const string SQUARE = "\uF0C8";
                
                public const string CHECK_SQUARE = "\uF14A";
                
                public const string PLUG = "\uF1E6";
                
                public const string CHEVRON_LEFT = "\uF053";
                
                public const string CHEVRON_RIGHT = "\uF054";
                
                public const string QRCODE = "\uF029";
                
                public const string ARCHIVE = "\uF187";
                
                public const string LOCATION = "\uF601";
                
                public const string USER_FRIENDS = "\uF500";
                
                public const string ELLIPSIS_V = "\uF142";
                
                public const string EXCLAMATION = "\uF12A";
                
                public const string BALLOT_CHECK = "\uF733";
                
                public const string SHOPIING_CART = "\uF07A";
                
                public const string CART_PLUS = "\uF217";
                
                public const string FILE_EXPORT= "\uF56E"; 
                
                public const string SIGN_IN = "\uF090";
                
                public const string COPY = "\uF0C5";
                
                public const string SHARE = "\uF064";
                
                public const string FLASHLIGHT = "\uF8B8";
                
                public const string PRINT = "\uF02F";
                
                public const string FILE_PDF = "\uF1C1";
                
                public const string SAVE = "\uF0C7";
                
                public const string HOME = "\uF015";
                
                public const string ID_BADGE = "\uF2C1";
                
                public const string CHEVRON_DOWN = "\uF078";
                
                public const string BARS = "\uF0C9";
                
                public const string CLOCK = "\uF017";
                
                public const string SEARCH = "\uF002";
                
                public const string ANGLE_UP = "\uF106";
                
                public const string ANGLE_DOWN = "\uF107";
                
                /// <summary>
                /// The circle chevrons run right at F138, left at F137, up at F139 and down at
                /// F13A, so the constants are not listed in code-point order.
                /// </summary>
                public const string CIRCLE_CHEVRON_RIGHT = "\uF138";
                
                public const string CIRCLE_CHEVRON_LEFT = "\uF137";
                
                public const string CIRCLE_CHEVRON_UP = "\uF139";
                
                public const string CIRCLE_CHEVRON_DOWN = "\uF13A";
                
                public const string PLUS_CIRCLE = "\uF055";
            }
        }
    }
}
