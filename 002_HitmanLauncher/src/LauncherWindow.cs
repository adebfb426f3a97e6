/*
 * Builds a borderless, transparent launcher window entirely in code and starts the game executable
 * from the launcher's own folder. The constructor sets the window flags, then BuildUI assembles
 * the whole visual tree from factory helpers that return Border elements. Each helper swaps
 * brushes on MouseEnter and MouseLeave and runs its action on PreviewMouseLeftButtonDown. Two
 * StackPanel fields hold the main and about views, and SwitchView keeps one of them visible. The
 * play button runs LaunchGame, which starts the process, disables the main view and polls on a
 * background thread through FindGameWindow. When a window turns up it is brought forward with
 * user32 calls, and then the launcher closes on the UI thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace HitmanLauncher
{
    public partial class LauncherWindow : Window
    {
        // =========================================================
        // WIN32 API IMPORTLARI
        // =========================================================
        [DllImport("user32.dll")] private static extern bool AllowSetForegroundWindow(int dwProcessId);
        /// <summary>
        /// These user32 functions are used only after launch, to find the started game's top-level
        /// window and raise it above the launcher.
        /// </summary>
        [DllImport("user32.dll")] private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")] private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")] private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
        /// <summary>
        /// Fills lpdwProcessId with the id of the process that owns the window; FindGameWindow
        /// ignores the returned thread id.
        /// </summary>
        [DllImport("user32.dll")] private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);
        [DllImport("user32.dll")] private static extern bool IsWindowVisible(IntPtr hWnd);
        /// <summary>
        /// EnumWindows calls enumProc once for each top-level window and stops as soon as the
        /// callback returns false.
        /// </summary>
        [DllImport("user32.dll")] private static extern bool EnumWindows(EnumWindowsProc enumProc, IntPtr lParam);

        /// <summary>
        /// The callback shape EnumWindows expects: true continues the enumeration, false ends it.
        /// </summary>
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        /// <summary>
        /// Together, NOMOVE and NOSIZE make SetWindowPos ignore its zero position and size
        /// arguments, so only the z-order and the shown state change.
        /// </summary>
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_SHOWWINDOW = 0x0040;
        /// <summary>
        /// The ShowWindow command that puts a minimized or maximized window back to its normal
        /// placement.
        /// </summary>
        private const int SW_RESTORE = 9;

        /// <summary>
        /// Both views are created in BuildUI and share one grid cell; SwitchView shows one and
        /// hides the other, and LaunchGame disables _mainView after a successful start.
        /// </summary>
        private StackPanel _mainView;
        private StackPanel _aboutView;

        public LauncherWindow()
        {
            this.Title = "Hitman: Kontraktlar";
            this.Width = 680;
            this.Height = 410;
            // WPF only allows AllowsTransparency with WindowStyle.None, so the window draws its
            // own title bar, drag handling and minimize and close buttons.
            this.WindowStyle = WindowStyle.None;
            this.AllowsTransparency = true;
            // With a transparent window background, only the rounded border and its shadow glow
            // are painted, with no rectangular backdrop behind them.
            this.Background = Brushes.Transparent;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.ResizeMode = ResizeMode.NoResize;

            // BuildUI assigns Content and both view fields, which SwitchView and LaunchGame depend
            // on, so it must run before the window is shown.
            BuildUI();
        }

        private void BuildUI()
        {
            // The 15-pixel margin leaves a transparent band around the rounded border in which its
            // red drop shadow is drawn.
            Grid root = new Grid { Margin = new Thickness(15) };

            // SOYA (Peripheral Glow) Dizayni
            Border mainBorder = new Border
            {
                CornerRadius = new CornerRadius(14),
                Background = new SolidColorBrush(Color.FromRgb(14, 16, 21)), // Ultra qora
                BorderBrush = new SolidColorBrush(Color.FromRgb(55, 15, 15)), // Sal to'q qizil chegara
                BorderThickness = new Thickness(1.5),
                ClipToBounds = true,
                Effect = new DropShadowEffect { Color = Color.FromRgb(220, 20, 20), BlurRadius = 24, ShadowDepth = 0, Opacity = 0.32 }
            };

            // The first row is a fixed 38-pixel title bar and the star row takes the rest.
            // Example: 410 minus 30 of root margin minus 3 of border is 377, which leaves 339
            // pixels for the content row.
            Grid mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(38) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // TITLEBAR HEADER
            Grid header = new Grid { Background = new SolidColorBrush(Color.FromArgb(1, 14, 16, 21)) };
            // DragMove is only allowed while the left button is down, hence the ButtonState check;
            // it lets the title bar move the frameless window.
            header.MouseLeftButtonDown += (s, e) => { if (e.ButtonState == MouseButtonState.Pressed) DragMove(); };

            TextBlock titleLabel = new TextBlock
            {
                Text = "HITMAN: KONTRAKTLAR LAUNCHER",
                Foreground = new SolidColorBrush(Color.FromRgb(85, 90, 100)),
                FontSize = 10.5,
                FontWeight = FontWeights.Bold,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(18, 0, 0, 0)
            };
            header.Children.Add(titleLabel);

            // The buttons sit right-aligned in the same header cell as the left-margined title, so
            // they overlay its right end.
            StackPanel btnGroup = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 10, 0) };
            // These replace the missing system caption buttons; isClose gives only the close
            // button a red hover.
            Border minBtn = CreateWinButton("_", () => { this.WindowState = WindowState.Minimized; }, false);
            Border closeBtn = CreateWinButton("✕", () => { this.Close(); }, true);
            btnGroup.Children.Add(minBtn);
            btnGroup.Children.Add(closeBtn);
            header.Children.Add(btnGroup);
            
            Grid.SetRow(header, 0);
            mainGrid.Children.Add(header);

            // ASOSIY MAZMUN QATLAMI
            Grid contentGrid = new Grid();
            // The left column is fixed at 310 pixels and the star column gets the rest. Example:
            // 680 minus 30 of margin minus 3 of border is 647, leaving about 337 pixels for the
            // right panel.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(310) }); // Chap logotip panel
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }); // O'ng tugmalar panel

            // Vertikal ajratuvchi chiziq
            Rectangle separator = new Rectangle
            {
                Width = 1,
                Fill = new LinearGradientBrush(Color.FromArgb(0, 255, 255, 255), Color.FromArgb(40, 255, 255, 255), 90),
                HorizontalAlignment = HorizontalAlignment.Right
            };
            // In column 0 and right-aligned, the 1-pixel rectangle falls on the boundary between
            // the two columns. The 90-degree gradient fades from transparent at the top to faint
            // white at the bottom.
            Grid.SetColumn(separator, 0);
            contentGrid.Children.Add(separator);

            // CHAP PANEL: Logotip va Brend nomi
            StackPanel leftPanel = new StackPanel
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 0, 10, 10),
                Background = Brushes.Transparent
            };
            // The Transparent (not null) background makes the whole panel hit-testable, so the
            // logo area is a second drag handle besides the title bar.
            leftPanel.MouseLeftButtonDown += (s, e) => { if (e.ButtonState == MouseButtonState.Pressed) DragMove(); };

            // The image is decoded from the assembly resource once, while the tree is built.
            Image logo = new Image
            {
                Width = 135,
                Height = 160,
                HorizontalAlignment = HorizontalAlignment.Center,
                Source = LoadLogoBitmap()
            };
            logo.Effect = new DropShadowEffect { Color = Color.FromRgb(225, 10, 10), BlurRadius = 18, ShadowDepth = 0, Opacity = 0.45 };
            leftPanel.Children.Add(logo);

            StackPanel brandStack = new StackPanel { Margin = new Thickness(0, 14, 0, 0), HorizontalAlignment = HorizontalAlignment.Center };
            TextBlock brandTitle = new TextBlock
            {
                Text = "H I T M A N",
                Foreground = Brushes.White,
                FontSize = 22,
                FontWeight = FontWeights.ExtraBold,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            TextBlock brandSub = new TextBlock
            {
                Text = "K O N T R A K T L A R",
                Foreground = new SolidColorBrush(Color.FromRgb(235, 30, 30)),
                FontSize = 12,
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 4, 0, 0)
            };
            brandStack.Children.Add(brandTitle);
            brandStack.Children.Add(brandSub);
            leftPanel.Children.Add(brandStack);

            Grid.SetColumn(leftPanel, 0);
            contentGrid.Children.Add(leftPanel);

            // O'NG PANEL: Asosiy Views Boshqaruvchilari (Main vs About Us)
            Grid rightPanel = new Grid
            {
                Margin = new Thickness(30, 0, 30, 10),
                VerticalAlignment = VerticalAlignment.Center
            };

            // 1. Asosiy View (Play & About Buttons)
            _mainView = new StackPanel();
            
            TextBlock featureLabel = new TextBlock
            {
                Text = "O'zbekcha to'liq dublyaj",
                Foreground = new SolidColorBrush(Color.FromRgb(150, 155, 170)),
                FontSize = 12.5,
                FontWeight = FontWeights.Medium,
                Margin = new Thickness(0, 0, 0, 22),
                HorizontalAlignment = HorizontalAlignment.Center
            };
            _mainView.Children.Add(featureLabel);

            // The primary style makes this the taller red button with a glow; its action calls
            // LaunchGame directly on the UI thread.
            Border btnPlay = CreateActionButton("O'YNASH", true, () => LaunchGame());
            _mainView.Children.Add(btnPlay);

            // Passing false to SwitchView hides the main view and shows the about view.
            Border btnAbout = CreateActionButton("MEN HAQIMDA", false, () => SwitchView(false));
            btnAbout.Margin = new Thickness(0, 14, 0, 0);
            _mainView.Children.Add(btnAbout);

            // Both views go into the same single-cell Grid and overlap. The about view starts
            // collapsed, so visibility alone decides which one is seen.
            rightPanel.Children.Add(_mainView);

            // 2. About Us View (Telegram & Instagram links)
            _aboutView = new StackPanel { Visibility = Visibility.Collapsed };

            TextBlock authorHeader = new TextBlock
            {
                Text = "LOYIHA MUALLIFI",
                Foreground = new SolidColorBrush(Color.FromRgb(190, 195, 205)),
                FontSize = 12,
                FontWeight = FontWeights.Bold,
                Margin = new Thickness(0, 0, 0, 16),
                HorizontalAlignment = HorizontalAlignment.Center
            };
            _aboutView.Children.Add(authorHeader);

            // TELEGRAM TUGMASI
            Border tgBtn = CreateSocialButton(
                "Telegram",
                "@sample_author",
                Color.FromRgb(34, 158, 217), // Telegram Blue Color
                "M12,2C6.48,2 2,6.48 2,12C2,17.52 6.48,22 12,22C17.52,22 22,17.52 22,12C22,6.48 17.52,2 12,2M16.64,8.8C16.49,9.79 15.65,13.72 15.22,15.6C15.04,16.4 14.74,16.67 14.45,16.7C13.83,16.76 13.36,16.29 12.76,15.9C11.82,15.28 11.29,14.89 10.38,14.29C9.32,13.6 10,13.22 10.61,12.59C10.77,12.43 13.55,9.9 13.6,9.68C13.61,9.64 13.62,9.47 13.51,9.38C13.4,9.29 13.25,9.32 13.14,9.35C12.98,9.38 10.45,11.06 7.55,13.02C7.12,13.31 6.74,13.46 6.39,13.45C6.01,13.44 5.28,13.23 4.73,13.05C4.07,12.84 3.53,12.72 3.58,12.35C3.6,12.16 3.87,11.96 4.38,11.75C7.54,10.37 9.65,9.46 10.71,9.02C13.73,7.76 14.36,7.54 14.77,7.54C14.86,7.54 15.06,7.56 15.19,7.67C15.3,7.76 15.33,7.89 15.34,7.98C15.34,8.08 15.35,8.35 15.32,8.54L16.64,8.8Z",
                () => OpenUrl("https://t.me/sample_author")
            );
            // Each social button passes its profile address to OpenUrl; its icon string is parsed
            // as path geometry inside CreateSocialButton.
            _aboutView.Children.Add(tgBtn);

            // INSTAGRAM TUGMASI
            Border igBtn = CreateSocialButton(
                "Instagram",
                "@sample_author",
                Color.FromRgb(225, 48, 108), // Instagram Rose Color
                "M12,2.163C15.204,2.163 15.584,2.175 16.85,2.233C20.102,2.381 21.621,3.924 21.769,7.15C21.827,8.416 21.838,8.796 21.838,12C21.838,15.204 21.827,15.584 21.769,16.85C21.62,20.075 20.101,21.62 16.85,21.767C15.584,21.827 15.204,21.837 12,21.837C8.796,21.837 8.416,21.827 7.15,21.767C3.894,21.62 2.38,20.07 2.232,16.85C2.174,15.584 2.162,15.204 2.162,12C2.162,8.796 2.174,8.416 2.232,7.15C2.379,3.92 3.895,2.38 7.15,2.233C8.416,2.175 8.796,2.163 12,2.163ZM12,0C8.741,0 8.333,0.014 7.053,0.072C2.695,0.272 0.273,2.69 0.073,7.052C0.014,8.333 0,8.741 0,12C0,15.259 0.014,15.668 0.073,16.948C0.273,21.306 2.69,23.728 7.053,23.928C8.333,23.986 8.741,24 12,24C15.259,24 15.668,23.986 16.948,23.928C21.302,23.728 23.73,21.31 23.927,16.948C23.986,15.668 24,15.259 24,12C24,8.741 23.986,8.333 23.927,7.052C23.73,2.694 21.306,0.272 16.948,0.072C15.668,0.014 15.259,0 12,0ZM12,5.838C8.597,5.838 5.838,8.597 5.838,12C5.838,15.403 8.597,18.163 12,18.163C15.403,18.163 18.162,15.403 18.162,12C18.162,8.597 15.403,5.838 12,5.838ZM12,16C9.791,16 8,14.21 8,12C8,9.79 9.791,8 12,8C14.209,8 16,9.79 16,12C16,14.21 14.209,16 12,16ZM18.406,4.155C17.61,4.155 16.965,4.8 16.965,5.595C16.965,6.39 17.61,7.035 18.406,7.035C19.201,7.035 19.845,6.39 19.845,5.595C19.845,4.8 19.201,4.155 18.406,4.155Z",
                () => OpenUrl("https://instagram.com/sample_author")
            );
            // The top margin spaces the second social button from the first; the first one gets no
            // margin.
            igBtn.Margin = new Thickness(0, 10, 0, 0);
            _aboutView.Children.Add(igBtn);

            // QONUNIY HUQUQ IMZOSI
            TextBlock copyrightLabel = new TextBlock
            {
                Text = "Sample Author (C)",
                Foreground = new SolidColorBrush(Color.FromRgb(120, 125, 135)),
                FontSize = 11.5,
                FontWeight = FontWeights.SemiBold,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 16, 0, 12)
            };
            _aboutView.Children.Add(copyrightLabel);

            // Orqaga qaytish tugmasi
            Border btnBack = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(26, 28, 36)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(48, 52, 65)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(7),
                Height = 34,
                Width = 140,
                Cursor = Cursors.Hand,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            TextBlock btnBackText = new TextBlock
            {
                Text = "ORQAGA",
                Foreground = Brushes.White,
                FontSize = 11.5,
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            btnBack.Child = btnBackText;

            // The back button's hover is wired inline, and each enter or leave creates a fresh
            // brush rather than reusing one.
            btnBack.MouseEnter += (s, e) => btnBack.Background = new SolidColorBrush(Color.FromRgb(38, 42, 54));
            btnBack.MouseLeave += (s, e) => btnBack.Background = new SolidColorBrush(Color.FromRgb(26, 28, 36));
            // Marking the tunneling press as handled also suppresses the bubbling
            // MouseLeftButtonDown; SwitchView(true) then brings back the main view.
            btnBack.PreviewMouseLeftButtonDown += (s, e) => { e.Handled = true; SwitchView(true); };
            _aboutView.Children.Add(btnBack);

            rightPanel.Children.Add(_aboutView);

            Grid.SetColumn(rightPanel, 1);
            contentGrid.Children.Add(rightPanel);

            Grid.SetRow(contentGrid, 1);
            mainGrid.Children.Add(contentGrid);

            mainBorder.Child = mainGrid;
            root.Children.Add(mainBorder);

            this.Content = root;
        }

        /// <summary>
        /// The two views are always set to opposite states: true shows the main view and false
        /// shows the about view.
        /// </summary>
        private void SwitchView(bool showMain)
        {
            _mainView.Visibility = showMain ? Visibility.Visible : Visibility.Collapsed;
            _aboutView.Visibility = showMain ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// isPrimary picks one of two looks: 50 pixels tall with 16-point text, a red gradient and
        /// a glow, or 44 pixels with 13-point text, a dark fill and a thin border. In both styles
        /// hover swaps the brushes and leaving restores them.
        /// </summary>
        private Border CreateActionButton(string text, bool isPrimary, Action onClick)
        {
            Border btn = new Border
            {
                CornerRadius = new CornerRadius(8),
                Height = isPrimary ? 50 : 44,
                Cursor = Cursors.Hand
            };

            TextBlock btnText = new TextBlock
            {
                Text = text,
                Foreground = Brushes.White,
                FontSize = isPrimary ? 16 : 13,
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            btn.Child = btnText;

            // This is the resting brush for the primary style. Keeping it in a variable lets
            // MouseLeave restore the same instance instead of building a new gradient.
            LinearGradientBrush redGrad = new LinearGradientBrush(
                Color.FromRgb(220, 20, 20),
                Color.FromRgb(160, 10, 10),
                90.0);

            if (isPrimary)
            {
                btn.Background = redGrad;
                btn.Effect = new DropShadowEffect { Color = Color.FromRgb(220, 20, 20), BlurRadius = 14, ShadowDepth = 0, Opacity = 0.5 };

                btn.MouseEnter += (s, e) => btn.Background = new LinearGradientBrush(Color.FromRgb(245, 30, 30), Color.FromRgb(190, 15, 15), 90.0);
                btn.MouseLeave += (s, e) => btn.Background = redGrad;
            }
            else
            {
                btn.Background = new SolidColorBrush(Color.FromRgb(24, 27, 34));
                btn.BorderBrush = new SolidColorBrush(Color.FromRgb(46, 50, 62));
                btn.BorderThickness = new Thickness(1.2);

                btn.MouseEnter += (s, e) =>
                {
                    btn.Background = new SolidColorBrush(Color.FromRgb(34, 38, 48));
                    btn.BorderBrush = new SolidColorBrush(Color.FromRgb(70, 75, 90));
                };
                btn.MouseLeave += (s, e) =>
                {
                    btn.Background = new SolidColorBrush(Color.FromRgb(24, 27, 34));
                    btn.BorderBrush = new SolidColorBrush(Color.FromRgb(46, 50, 62));
                };
            }

            // The action fires on the press, not on release. Marking the press as handled stops it
            // from reaching bubbling handlers on ancestors.
            btn.PreviewMouseLeftButtonDown += (s, e) => { e.Handled = true; onClick(); };
            return btn;
        }

        /// <summary>
        /// Builds a 44-pixel row of icon, "platform: " label and handle, all tinted by accentColor.
        /// At rest the border is the accent at alpha 70 of 255. Hover shows a 35-alpha accent fill
        /// and the full accent border, and leaving restores the resting pair.
        /// </summary>
        private Border CreateSocialButton(string platform, string handle, Color accentColor, string svgPath, Action onClick)
        {
            Border btn = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(20, 22, 28)),
                BorderBrush = new SolidColorBrush(Color.FromArgb(70, accentColor.R, accentColor.G, accentColor.B)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8),
                Height = 44,
                Cursor = Cursors.Hand
            };

            StackPanel stack = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            
            // The type is fully qualified because System.IO is also imported and has its own Path.
            // Geometry.Parse reads the string as path markup, and Stretch.Uniform scales its
            // bounds into the 20 by 20 box while keeping the aspect ratio.
            System.Windows.Shapes.Path iconPath = new System.Windows.Shapes.Path
            {
                Data = Geometry.Parse(svgPath),
                Fill = new SolidColorBrush(accentColor),
                Width = 20,
                Height = 20,
                Stretch = Stretch.Uniform,
                Margin = new Thickness(0, 0, 10, 0)
            };
            stack.Children.Add(iconPath);

            // The trailing space separates this label from the handle text that follows it in the
            // horizontal stack.
            TextBlock platformText = new TextBlock
            {
                Text = $"{platform}: ",
                Foreground = Brushes.White,
                FontSize = 13,
                FontWeight = FontWeights.SemiBold,
                VerticalAlignment = VerticalAlignment.Center
            };
            stack.Children.Add(platformText);

            TextBlock handleText = new TextBlock
            {
                Text = handle,
                Foreground = new SolidColorBrush(accentColor),
                FontSize = 13,
                FontWeight = FontWeights.Bold,
                VerticalAlignment = VerticalAlignment.Center
            };
            stack.Children.Add(handleText);

            btn.Child = stack;

            btn.MouseEnter += (s, e) =>
            {
                btn.Background = new SolidColorBrush(Color.FromArgb(35, accentColor.R, accentColor.G, accentColor.B));
                btn.BorderBrush = new SolidColorBrush(accentColor);
            };
            btn.MouseLeave += (s, e) =>
            {
                btn.Background = new SolidColorBrush(Color.FromRgb(20, 22, 28));
                btn.BorderBrush = new SolidColorBrush(Color.FromArgb(70, accentColor.R, accentColor.G, accentColor.B));
            };

            btn.PreviewMouseLeftButtonDown += (s, e) => { e.Handled = true; onClick(); };
            return btn;
        }

        /// <summary>
        /// Builds a 34 by 28 caption button that is transparent at rest. isClose only changes the
        /// hover fill, red instead of dark grey; both hovers turn the glyph white, and leaving
        /// resets the fill and the glyph colour.
        /// </summary>
        private Border CreateWinButton(string text, Action onClick, bool isClose = false)
        {
            Border btn = new Border
            {
                Width = 34,
                Height = 28,
                CornerRadius = new CornerRadius(5),
                Background = Brushes.Transparent,
                Cursor = Cursors.Hand,
                Margin = new Thickness(3, 0, 0, 0)
            };
            TextBlock txt = new TextBlock
            {
                Text = text,
                Foreground = new SolidColorBrush(Color.FromRgb(160, 165, 175)),
                FontSize = 12,
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            btn.Child = txt;

            btn.MouseEnter += (s, e) =>
            {
                if (isClose)
                {
                    btn.Background = new SolidColorBrush(Color.FromRgb(210, 30, 30));
                    txt.Foreground = Brushes.White;
                }
                else
                {
                    btn.Background = new SolidColorBrush(Color.FromRgb(40, 44, 55));
                    txt.Foreground = Brushes.White;
                }
            };
            btn.MouseLeave += (s, e) =>
            {
                btn.Background = Brushes.Transparent;
                txt.Foreground = new SolidColorBrush(Color.FromRgb(160, 165, 175));
            };
            // Handling the preview press keeps the header's MouseLeftButtonDown handler from
            // calling DragMove when a caption button is pressed.
            btn.PreviewMouseLeftButtonDown += (s, e) => { e.Handled = true; onClick(); };
            return btn;
        }

        // The logo is the logo.png resource embedded in Hitman_Launcher.exe. OnLoad reads it fully
        // before the stream is closed.
        private ImageSource LoadLogoBitmap()
        {
            // GetManifestResourceStream finds the resource by its exact manifest name, so this
            // string has to match the name the build gives the embedded file.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("logo.png"))
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                // A frozen bitmap is immutable and can be used from any thread, and it no longer
                // needs the stream that the using block disposes.
                bitmap.Freeze();
                return bitmap;
            }
        }

        /// <summary>
        /// With UseShellExecute true, the shell opens the address with its default handler. Any
        /// exception is swallowed, so a failed open shows nothing to the user.
        /// </summary>
        private void OpenUrl(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
            }
            catch { }
        }

        /// <summary>
        /// Starts the game from the launcher's own folder, where the setup installs both. Once the
        /// game's window shows, or the game exits, or about 30 seconds pass, the launcher closes.
        /// </summary>
        private void LaunchGame()
        {
            // BaseDirectory is the folder the launcher runs from, and the game executable name is
            // fixed.
            string gameDir = AppDomain.CurrentDomain.BaseDirectory;
            string gameExe = System.IO.Path.Combine(gameDir, "HitmanContracts.exe");
            // When the file is missing, the method shows an error box and returns with the main
            // view still enabled, so the user can press play again.
            if (!File.Exists(gameExe))
            {
                MessageBox.Show("O'yin fayli topilmadi:\n" + gameExe, "Xatolik", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            Process game;
            try
            {
                // WorkingDirectory is set to the game folder so that relative paths resolve there,
                // not in the directory the launcher was started from. With UseShellExecute false
                // the executable is started directly.
                game = Process.Start(new ProcessStartInfo { FileName = gameExe, WorkingDirectory = gameDir, UseShellExecute = false });
            }
            catch (Exception ex)
            {
                // Any exception from Process.Start shows its message and returns before the view
                // is disabled, so the launcher stays usable.
                MessageBox.Show("O'yinni ishga tushirishda xatolik yuz berdi:\n" + ex.Message, "Xatolik", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Disabled, the play button takes no more presses, so a double-click starts one game.
            _mainView.IsEnabled = false;

            // The launcher is the foreground process now, so it may hand that right to the game.
            AllowSetForegroundWindow(game.Id);

            // The wait runs off the UI thread so the window keeps painting and responding while it
            // polls.
            Thread waitThread = new Thread(() =>
            {
                IntPtr hwnd = IntPtr.Zero;
                // Checks every 500 ms for at most 60 rounds, about 30 seconds, and stops early
                // once a window is found or the process has exited. Example: a window that appears
                // at 2.2 s is found by the fifth check, at 2.5 s.
                for (int i = 0; i < 60 && hwnd == IntPtr.Zero && !game.HasExited; i++)
                {
                    Thread.Sleep(500);
                    hwnd = FindGameWindow(game.Id);
                }
                // If the game exited or the time ran out, hwnd is still zero and the launcher
                // simply closes.
                if (hwnd != IntPtr.Zero)
                {
                    // The window is restored first, so a minimized window is not raised while it
                    // is still minimized.
                    ShowWindow(hwnd, SW_RESTORE);
                    // IntPtr.Zero is HWND_TOP: the game's window goes to the top of the z-order.
                    SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_SHOWWINDOW);
                    SetForegroundWindow(hwnd);
                }
                // Close must run on the UI thread, so it goes through the window's Dispatcher;
                // Invoke blocks this worker until the close has run.
                this.Dispatcher.Invoke(() => { this.Close(); });
            });
            // A background thread does not keep the process alive, so ending the application is
            // not held up by this wait.
            waitThread.IsBackground = true;
            waitThread.Start();
        }

        /// <summary>
        /// Walks every top-level window and returns the first visible one owned by pid, or
        /// IntPtr.Zero if there is none. The callback writes into the captured found variable and
        /// returns false to end EnumWindows at the first match.
        /// </summary>
        private static IntPtr FindGameWindow(int pid)
        {
            IntPtr found = IntPtr.Zero;
            EnumWindows((hwnd, lParam) =>
            {
                uint winPid;
                GetWindowThreadProcessId(hwnd, out winPid);
                // Invisible windows owned by the process are skipped, so LaunchGame keeps polling
                // until one of its windows is actually shown.
                if (winPid == (uint)pid && IsWindowVisible(hwnd)) { found = hwnd; return false; }
                return true;
            }, IntPtr.Zero);
            return found;
        }
    }
}
