/*
 * A list box item that paints itself. OnRender draws the background brush, then a translucent
 * overlay when the mouse is over the item or it has focus, then an optional square image at the
 * left and the first element of its Content as text beside it. Background is the only state the
 * paths share: Invalid (on an unselected item) and OnUnselected set it to the invalid or normal
 * colour, and OnSelected replaces it with the selection colour. The focus and mouse overrides only
 * request a repaint, so OnRender sees the new IsMouseOver and IsFocused.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows;

namespace BriviRo.SourceFile
{
    public class ImageListBoxItem : System.Windows.Controls.ListBoxItem
    {
        /// <summary>
        /// Writing this field directly skips the Background update in Invalid, so the colour only
        /// follows when the property is used.
        /// </summary>
        public bool m_invalid = false;

        public ImageSource Image
        {
            get;
            set;
        }

        public bool Invalid
        {
            get { return m_invalid; }

            set
            {
                m_invalid = value;
                // 選択中は選択の色のままにする (OnUnselected が Invalid から色を戻す)
                if (IsSelected == true)
                {
                    return;
                }
                if (m_invalid == true)
                {
                    this.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xBB, 0xBB, 0xBB));
                }
                else
                {
                    this.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
                }
            }
        }

        /// <summary>
        /// Width and Height must be set explicitly, since every rectangle uses them; the image is
        /// drawn Height by Height at the top-left, and the text starts 5 units to its right, e.g.
        /// Height 32 gives a 32 by 32 image and text at (37, 9).
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            try
            {
                base.OnRender(drawingContext);
                // Content must be an object array whose first element is a string; any other
                // Content throws, the empty catch swallows it, and the item is painted without
                // text.
                FormattedText formattedText = null;

                this.VerticalAlignment = VerticalAlignment.Top;
                this.HorizontalAlignment = HorizontalAlignment.Left;

                //背景
                drawingContext.DrawRectangle(Background, new Pen(Background, 0), new Rect(0, 0, this.Width, this.Height));
                //マウスオーバー
                if (IsMouseOver)
                {
                    // Mouse-over takes precedence, so the focus overlay is drawn only when the
                    // pointer is elsewhere.
                    drawingContext.DrawRectangle(new SolidColorBrush(Color.FromArgb(0x99, 0xdd, 0xdd, 0xdd)), new Pen(Background, 0), new Rect(0, 0, this.Width, this.Height));
                }
                //Focusされた
                else if (IsFocused)
                {
                    drawingContext.DrawRectangle(new SolidColorBrush(Color.FromArgb(0x7F, 0xdd, 0xdd, 0xdd)), new Pen(Background, 0), new Rect(0, 0, this.Width, this.Height));
                }
                //画像
                if (null != Image)
                {
                    drawingContext.DrawImage(Image, new Rect(0, 0, Height, Height));
                }
                //テキスト
                formattedText = new FormattedText((string)((object[])Content)[0], System.Globalization.CultureInfo.CurrentCulture,
                    this.FlowDirection, new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch, this.FontFamily), this.FontSize, Brushes.Black,
                    VisualTreeHelper.GetDpi(this).PixelsPerDip);
                drawingContext.DrawText(formattedText, new System.Windows.Point(this.Height + 5, this.Height / 2 - 7));
            }
            catch (Exception ex)
            {

            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            try
            {
                base.OnGotFocus(e);
                // Focus changes nothing that OnRender reads besides IsFocused, so the item is
                // invalidated to repaint; the mouse overrides do the same for IsMouseOver.
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {

            }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            try
            {
                base.OnLostFocus(e);
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {

            }
        }

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                base.OnMouseEnter(e);
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                base.OnMouseLeave(e);
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {

            }
        }

        protected override void OnSelected(RoutedEventArgs e)
        {
            try
            {
                base.OnSelected(e);
                // Selection overrides the Invalid colour, and OnUnselected restores it from
                // Invalid.
                this.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x87, 0xCE, 0xFA));
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnUnselected(RoutedEventArgs e)
        {
            try
            {
                base.OnUnselected(e);

                if (Invalid == true)
                {
                    this.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xBB, 0xBB, 0xBB));
                }
                else
                {
                    this.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF));
                }
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
            }
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            return new Size();
        }
    }
}
