/*
 * A Button subclass with the same icon, title and colour-pair dependency properties as IconButton,
 * registered here under its own type. It adds a second pair of duotone brushes spelled with the
 * HIGHLIGTH suffix. Every property is a static registration plus a wrapper that forwards to
 * GetValue or SetValue, so XAML, styles and bindings share one value store. The constructor only
 * loads the markup, and no code here reads or reacts to any of these values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PRITENIX;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for IconButtonStack.xaml
    /// </summary>
    public partial class IconButtonStack : Button
    {
        /// <summary>
        /// The owner type here is IconButtonStack, so these registrations do not clash with
        /// IconButton's identically named ones. Registration runs once, when the type is first
        /// used. The defaults are Left for the position and Question for the icon.
        /// </summary>
        public static readonly DependencyProperty PoziceIkonyProperty = DependencyProperty.Register("PoziceIkony", typeof(IconPosition), typeof(IconButtonStack), new UIPropertyMetadata(IconPosition.Left));
        public static readonly DependencyProperty IkonaProperty = DependencyProperty.Register("Ikona", typeof(PRITENIX.I), typeof(IconButtonStack), new UIPropertyMetadata(PRITENIX.I.Question));
        public static readonly DependencyProperty FA_DuotoneForeground1Property = DependencyProperty.Register("FA_DuotoneForeground1", typeof(Brush), typeof(IconButtonStack), new UIPropertyMetadata(null));
        public static readonly DependencyProperty FA_DuotoneForeground2Property = DependencyProperty.Register("FA_DuotoneForeground2", typeof(Brush), typeof(IconButtonStack), new UIPropertyMetadata(null));
        /// <summary>
        /// These two extra brushes use the HIGHLIGTH spelling, and that exact string is the name
        /// XAML must use to set them. Like the base pair, they start as null, and nothing here
        /// switches between the two pairs.
        /// </summary>
        public static readonly DependencyProperty FA_DuotoneForeground1_HIGHLIGTHProperty = DependencyProperty.Register("FA_DuotoneForeground1_HIGHLIGTH", typeof(Brush), typeof(IconButtonStack), new UIPropertyMetadata(null));
        public static readonly DependencyProperty FA_DuotoneForeground2_HIGHLIGTHProperty = DependencyProperty.Register("FA_DuotoneForeground2_HIGHLIGTH", typeof(Brush), typeof(IconButtonStack), new UIPropertyMetadata(null));

        /// <summary>
        /// The wrapper name must match the registered name string so XAML resolves the property.
        /// Extra code here would not run for binding or style updates.
        /// </summary>
        public IconPosition PoziceIkony
        {
            get { return (IconPosition)GetValue(PoziceIkonyProperty); }
            set { SetValue(PoziceIkonyProperty, value); }
        }

        public PRITENIX.I Ikona
        {
            get { return (PRITENIX.I)GetValue(IkonaProperty); }
            set { SetValue(IkonaProperty, value); }
        }
        public Brush FA_DuotoneForeground1
        {
            get { return (Brush)GetValue(FA_DuotoneForeground1Property); }
            set { SetValue(FA_DuotoneForeground1Property, value); }
        }
        public Brush FA_DuotoneForeground2
        {
            get { return (Brush)GetValue(FA_DuotoneForeground2Property); }
            set { SetValue(FA_DuotoneForeground2Property, value); }
        }

        public Brush FA_DuotoneForeground1_HIGHLIGTH
        {
            get { return (Brush)GetValue(FA_DuotoneForeground1_HIGHLIGTHProperty); }
            set { SetValue(FA_DuotoneForeground1_HIGHLIGTHProperty, value); }
        }
        public Brush FA_DuotoneForeground2_HIGHLIGTH
        {
            get { return (Brush)GetValue(FA_DuotoneForeground2_HIGHLIGTHProperty); }
            set { SetValue(FA_DuotoneForeground2_HIGHLIGTHProperty, value); }
        }

        /// <summary>
        /// The default is the literal text "Title", not an empty string. AffectsRender queues a
        /// re-render whenever the value changes. A null value is accepted.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(IconButtonStack), new FrameworkPropertyMetadata("Title",
            FrameworkPropertyMetadataOptions.AffectsRender));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        /// <summary>
        /// Three state pairs of plain Color values follow: active, inactive and highlight, each
        /// with a From and a To. Setting one colour never updates its partner.
        /// </summary>
        public static readonly DependencyProperty Active_Background_FromProperty = DependencyProperty.Register("Active_Background_From", typeof(Color), typeof(IconButtonStack), new UIPropertyMetadata(null));

        public Color Active_Background_From
        {
            get { return (Color)GetValue(Active_Background_FromProperty); }
            set { SetValue(Active_Background_FromProperty, value); }
        }


        public static readonly DependencyProperty Active_Background_ToProperty = DependencyProperty.Register("Active_Background_To", typeof(Color), typeof(IconButtonStack), new UIPropertyMetadata(null));

        public Color Active_Background_To
        {
            get { return (Color)GetValue(Active_Background_ToProperty); }
            set { SetValue(Active_Background_ToProperty, value); }
        }

        public static readonly DependencyProperty Inactive_Background_ToProperty = DependencyProperty.Register("Inactive_Background_To", typeof(Color), typeof(IconButtonStack), new UIPropertyMetadata(null));

        public Color Inactive_Background_To
        {
            get { return (Color)GetValue(Inactive_Background_ToProperty); }
            set { SetValue(Inactive_Background_ToProperty, value); }
        }

        public static readonly DependencyProperty Inactive_Background_FromProperty = DependencyProperty.Register("Inactive_Background_From", typeof(Color), typeof(IconButtonStack), new UIPropertyMetadata(null));

        public Color Inactive_Background_From
        {
            get { return (Color)GetValue(Inactive_Background_FromProperty); }
            set { SetValue(Inactive_Background_FromProperty, value); }
        }

        public static readonly DependencyProperty HighLight_Background_FromProperty = DependencyProperty.Register("HighLight_Background_From", typeof(Color), typeof(IconButtonStack), new UIPropertyMetadata(null));

        public Color HighLight_Background_From
        {
            get { return (Color)GetValue(HighLight_Background_FromProperty); }
            set { SetValue(HighLight_Background_FromProperty, value); }
        }

        public static readonly DependencyProperty HighLight_Background_ToProperty = DependencyProperty.Register("HighLight_Background_To", typeof(Color), typeof(IconButtonStack), new UIPropertyMetadata(null));

        public Color HighLight_Background_To
        {
            get { return (Color)GetValue(HighLight_Background_ToProperty); }
            set { SetValue(HighLight_Background_ToProperty, value); }
        }

        /// <summary>
        /// The constructor only calls InitializeComponent, which builds the elements declared in
        /// this control's markup.
        /// </summary>
        public IconButtonStack()
        {
            this.InitializeComponent();
        }
    }
}
