/*
 * Drives a router-band settings popup. It keeps the settings scroll bar in step with the content
 * height, scrolls to an expanded band with an animation, and shows a timed warning popup.
 * Expander_Expanded and MenuItem_Click only set m_ExpandedBand or m_IsScrolledViewer. The scroll
 * itself is worked out later in GridSettings_SizeChanged, once the grid's height has changed.
 * ScrollViewer.VerticalOffset is read-only, so AnimateScroll animates
 * TargetScrollViewerVerticalOffset instead, and its change callback passes each value on to
 * ScrollToVerticalOffset.
 */
using LorlaTo.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace LorlaTo.Views
{
   public partial class PredictiveRouterPopupControl : UserControl
   {
      /// <summary>
      /// Animation target for the scroll position; OnTargetOffsetChanged forwards each change to
      /// ScrollViewerSettings.
      /// </summary>
      public static readonly DependencyProperty TargetScrollViewerVerticalOffsetProperty =
         DependencyProperty.Register("TargetOffset",
                                       typeof(double),
                                       typeof(PredictiveRouterPopupControl),
                                       new FrameworkPropertyMetadata(OnTargetOffsetChanged));
      public double TargetScrollViewerVerticalOffset
      {
         get
         {
            return (double)GetValue(TargetScrollViewerVerticalOffsetProperty);
         }
         set
         {
            SetValue(TargetScrollViewerVerticalOffsetProperty, value);
         }
      }

      /// <summary>
      /// Инициализация нового экземпляра класса <see cref="PredictiveRouterPopupControl"/>
      /// </summary>
      public PredictiveRouterPopupControl()
      {
         InitializeComponent();

         #region Инициализация объекта хранилища и аниматоров

         // Once MenuItem_Click starts the timer, its first tick after 10 seconds closes the
         // warning popup.
         m_DispatcherTimer = new DispatcherTimer();
         m_DispatcherTimer.Tick += DispatcherTimer_Tick;
         m_DispatcherTimer.Interval = new TimeSpan(0, 0, 10);

         // Fades WarningAddingBand from transparent to opaque over half a second whenever the
         // warning popup is shown.
         m_WarningAddingBandStoryboard = new Storyboard();
         DoubleAnimation tWarningAddingBandStoryboardAnimation = new DoubleAnimation()
         {
            Duration = TimeSpan.FromSeconds(0.5),
            From = 0.0,
            To = 1.0
         };
         Storyboard.SetTarget(tWarningAddingBandStoryboardAnimation, WarningAddingBand);
         Storyboard.SetTargetProperty(tWarningAddingBandStoryboardAnimation, new PropertyPath(OpacityProperty));
         m_ExpandedBand = null;
         m_WarningAddingBandStoryboard.Children.Add(tWarningAddingBandStoryboardAnimation);

         m_HeightOffsetScrollViewerStoryboard = null;
         m_HeightOffsetScrollViewer = 0.0;

         m_IsScrolledViewer = false;

         #endregion

         // The scroll bar is shown only when the content is taller than the viewport;
         // GridSettings_SizeChanged keeps this current afterwards.
         Loaded += (object sender, RoutedEventArgs args) =>
         {
            ScrollViewerSettings.VerticalScrollBarVisibility =
            ScrollViewerSettings.ExtentHeight > ScrollViewerSettings.ActualHeight ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden;
         };
      }

      #region Обработчики событий
      #region PredictiveRouterPopupControl

      /// <summary>
      /// Обработка событий - нажатие клавиши в поле имени роутера.
      /// </summary>
      /// <param name="sender">Объект, сгенерировавший событие.</param>
      /// <param name="args">Информация о событии.</param>
      private void TextBoxAliasRouter_KeyDown(object sender, KeyEventArgs args)
      {
         // Enter moves keyboard focus from the text box to the control, so editing the name ends
         // just as it does when the field is left.
         if (sender is TextBox && args.Key == Key.Return)
         {
            Focus();
         }
      }

      /// <summary>
      /// Walks up the logical tree to the nearest PopOver and closes it; if there is no PopOver
      /// ancestor, the click stays unhandled.
      /// </summary>
      private void Button_Click(object sender, RoutedEventArgs args)
      {
         DependencyObject tItemSender = sender as DependencyObject;

         if (tItemSender != null)
         {
            DependencyObject parent = tItemSender;
            do { parent = LogicalTreeHelper.GetParent(parent); }
            while (parent != null && !(parent is Controls.PopOver));
            Controls.PopOver tPopOver = parent as Controls.PopOver;

            if (tPopOver != null)
            {
               tPopOver.IsOpen = false;
               args.Handled = true;
            }
         }
      }

      /// <summary>Скрол вэб блока моделей виден.</summary>
      /// <param name="sender">Отправитель.</param>
      /// <param name="args">Аргументы события.</param>
      private void ScrollViewer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
      {
         ScrollViewer scrollViewer = sender as ScrollViewer;
         if (scrollViewer != null)
         {
            if (scrollViewer.Visibility == Visibility.Visible)
            {
               // A viewer shown again starts at the top, not at its last position.
               scrollViewer.ScrollToHome();
            }
         }
      }

      /// <summary>Нажатие на кнопку - пункт меню.</summary>
      /// <param name="sender">Отправитель.</param>
      /// <param name="e">Аргументы события.</param>
      private void MenuItem_Click(object sender, RoutedEventArgs e)
      {
         // This flag makes the next height change scroll to the first expanded band, even though
         // Expander_Expanded recorded none.
         m_IsScrolledViewer = true;
         // The popup is disabled before it opens, so later clicks skip the fade and the timer
         // while IsEnabled stays false.
         if (WarningAddingBandPopup.IsEnabled)
         {
            WarningAddingBandPopup.IsEnabled = false;
            m_WarningAddingBandStoryboard.Begin();
            WarningAddingBandPopup.IsOpen = true;
            m_DispatcherTimer.Start();
         }
      }

      /// <summary>Закрытие панели о сообщении добавления зоны.</summary>
      /// <param name="sender">Отправитель.</param>
      /// <param name="e">Аргументы события.</param>
      private void DispatcherTimer_Tick(object sender, EventArgs e)
      {
         WarningAddingBandPopup.IsOpen = false;
      }

      private void WarningAddingBandPopup_Closed(object sender, EventArgs e)
      {
         // Stopping the storyboard removes the animated opacity, and stopping the timer prevents
         // further ticks after any close.
         m_WarningAddingBandStoryboard.Stop();
         m_DispatcherTimer.Stop();
      }

      /// <summary>Изменяет размер сетки.</summary>
      /// <param name="sender">Отправитель.</param>
      /// <param name="args">Аргументы события.</param>
      private void GridSettings_SizeChanged(object sender, SizeChangedEventArgs args)
      {
         if (args.HeightChanged)
         {
            // Uses the new grid height as the content height: with a 400 px viewer, a 450 px grid
            // shows the bar and a 400 px grid hides it.
            ScrollViewerSettings.VerticalScrollBarVisibility =
            args.NewSize.Height > ScrollViewerSettings.ActualHeight ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden;

            if (m_IsScrolledViewer || m_ExpandedBand != null)
            {
               // Forces layout so the item containers' ActualHeight already reflects the
               // expansion.
               ListViewBands.UpdateLayout();

               double tHeightOffsetScrollViewer = 0.0;

               // Adds up the heights of the items above the target band; items with no generated
               // container add nothing.
               foreach (RouterBandViewModel item in ListViewBands.Items)
               {
                  DependencyObject tListViewItem = ListViewBands.ItemContainerGenerator.ContainerFromItem(item);

                  ListViewItem container = tListViewItem as ListViewItem;
                  if (container != null)
                  {
                     double tItemHeight = 0.0;
                     Application.Current.Dispatcher.Invoke(() => { tItemHeight = container.ActualHeight; });

                     // && binds tighter than ||, so a band recorded by Expander_Expanded wins, and
                     // only if none was recorded is the first expanded item taken.
                     if (m_ExpandedBand == null && item.IsExpanded || m_ExpandedBand == item)
                     {
                        m_ExpandedBand = item;
                        // Subtracting half the spare viewport centres the band: 300 px above, a
                        // 400 px viewport and a 100 px band give 300 - (400 - 100) / 2 = 150.
                        tHeightOffsetScrollViewer -= (ScrollViewerSettings.ActualHeight - tItemHeight) / 2;
                        break;
                     }

                     tHeightOffsetScrollViewer += tItemHeight;
                  }
               }

               // If no target band was found, the flags stay set and the scroll is tried again on
               // a later height change.
               if (m_ExpandedBand != null)
               {
                  // Clamps to the largest reachable offset (grid height minus viewport); with a
                  // 1000 px grid and a 400 px viewport, 700 becomes 600.
                  tHeightOffsetScrollViewer = Math.Min(args.NewSize.Height - ScrollViewerSettings.ActualHeight,
                                                      Math.Max(0, tHeightOffsetScrollViewer));
                  AnimateScroll(tHeightOffsetScrollViewer, TimeSpan.FromMilliseconds(800));
                  // Clearing both flags makes this a one-time scroll for each expansion or menu
                  // click.
                  m_ExpandedBand = null;
                  m_IsScrolledViewer = false;
               }
            }
         }
      }

      #region Анимация ScrollViewer
      /// <summary>
      /// Animates TargetScrollViewerVerticalOffset from the current offset to targetOffset,
      /// cancelling any scroll animation that is still running.
      /// </summary>
      private void AnimateScroll(double targetOffset, Duration duration)
      {
         if (m_HeightOffsetScrollViewerStoryboard != null &&
            m_HeightOffsetScrollViewerStoryboard.GetCurrentState() == ClockState.Active)
         {
            m_HeightOffsetScrollViewerStoryboard.Stop();
            m_HeightOffsetScrollViewerStoryboard = null;
            // After Stop, the property drops back to its base value, and that value is forwarded
            // to the viewer; asking for the current VerticalOffset again keeps the viewer where it
            // was.
            ScrollViewerSettings.ScrollToVerticalOffset(ScrollViewerSettings.VerticalOffset);
         }

         DoubleAnimation tHeightOffsetScrollViewerAnimation = new DoubleAnimation()
         {
            From = ScrollViewerSettings.VerticalOffset,
            To = targetOffset,
            Duration = duration,
            AccelerationRatio = 0.2,
            DecelerationRatio = 0.8,
         };

         // Clears the field on finish, so the wheel handler and later calls see no active
         // animation.
         tHeightOffsetScrollViewerAnimation.Completed += (object sender, EventArgs e) =>
         {
            m_HeightOffsetScrollViewerStoryboard = null;
         };

         Storyboard.SetTarget(tHeightOffsetScrollViewerAnimation, this);
         Storyboard.SetTargetProperty(tHeightOffsetScrollViewerAnimation, new PropertyPath(TargetScrollViewerVerticalOffsetProperty));

         m_HeightOffsetScrollViewerStoryboard = new Storyboard();
         m_HeightOffsetScrollViewerStoryboard.Children.Add(tHeightOffsetScrollViewerAnimation);

         // Remembers the destination so the wheel handler can restart the animation toward it.
         m_HeightOffsetScrollViewer = targetOffset;
         m_HeightOffsetScrollViewerStoryboard.Begin();
      }

      private static void OnTargetOffsetChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
      {
         PredictiveRouterPopupControl tPredictiveRouterPopupControl = sender as PredictiveRouterPopupControl;

         // Senders of any other type are ignored.
         if (tPredictiveRouterPopupControl != null) tPredictiveRouterPopupControl.ScrollViewerSettings.ScrollToVerticalOffset(tPredictiveRouterPopupControl.TargetScrollViewerVerticalOffset);
      }

      /// <summary>
      /// Обработка событий: "Развёртывание содержимого панели".
      /// </summary>
      /// <param name="sender">Объект, сгенерировавший событие.</param>
      /// <param name="args">Информация о событии.</param>
      private void Expander_Expanded(object sender, RoutedEventArgs args)
      {
         Expander expander = sender as Expander;
         if (expander != null)
         {
            RouterBandViewModel item = expander.DataContext as RouterBandViewModel;
            if (item != null)
            {
               // Only recorded here; GridSettings_SizeChanged uses it once the expansion changes
               // the grid's height.
               m_ExpandedBand = item;
            }
         }
      }

      /// <summary>Скрол вэб блока настроек колесиком.</summary>
      /// <param name="sender">Отправитель.</param>
      /// <param name="e">Аргументы события.</param>
      private void ScrollViewerSettings_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
      {
         // Wheel input during a scroll animation restarts it toward the same destination over 100
         // ms, so it finishes almost at once; the event is not handled, so the viewer still
         // scrolls.
         if (m_HeightOffsetScrollViewerStoryboard != null &&
            m_HeightOffsetScrollViewerStoryboard.GetCurrentState() == ClockState.Active)
         {
            AnimateScroll(m_HeightOffsetScrollViewer, TimeSpan.FromMilliseconds(100));
         }
      }

      #endregion

      #endregion
      #endregion

      #region  Переменные - члены

      private DispatcherTimer m_DispatcherTimer;

      private Storyboard m_WarningAddingBandStoryboard;
      /// <summary>
      /// Destination of the latest AnimateScroll call.
      /// </summary>
      private double m_HeightOffsetScrollViewer;
      /// <summary>
      /// The running scroll animation, or null when none is running.
      /// </summary>
      private Storyboard m_HeightOffsetScrollViewerStoryboard;

      /// <summary>
      /// Band to centre on the next height change; null when none is pending.
      /// </summary>
      private RouterBandViewModel m_ExpandedBand;

      /// <summary>
      /// Set by MenuItem_Click to ask for a scroll to the first expanded band.
      /// </summary>
      private bool m_IsScrolledViewer;

      #endregion
   }
}
