/*
 * Builds a frameless, four-page setup wizard window entirely in code: a sidebar with logo, brand
 * text and step labels, and a body grid that stacks the agreement, folder, progress and finish
 * pages in one cell, with only the agreement page visible at first. The constructor sets the
 * window chrome and calls BuildUI. BuildUI calls each page builder, and the controls those
 * builders create are kept in fields so that later click handlers can read and restyle them.
 * Checkboxes drawn as Borders flip bool fields when clicked and then repaint themselves. The
 * agreement flag gates the continue button, the folder page suggests or browses to a path, and the
 * progress page holds a bar whose width starts at zero.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace HitmanSetup
{
    public partial class SetupWindow : Window
    {
        // Wizard Steps Panels
        private StackPanel _stepAgreement;
        private StackPanel _stepFolder;
        private StackPanel _stepProgress;
        private StackPanel _stepFinish;

        // Step 1 Controls
        private Border _chkAgree;
        private TextBlock _chkAgreeMark;
        private Border _btnAgreeNext;
        /// <summary>
        /// Starts false and is flipped only by clicks on the agreement row. The continue button's
        /// action reads it before switching to step 2, and it is not reset when the user goes back
        /// from the folder page.
        /// </summary>
        private bool _isAgreed = false;

        // Step 2 Controls
        private TextBox _txtFolderPath;
        private Border _chkDesktopShortcut;
        private TextBlock _chkDesktopMark;
        /// <summary>
        /// Starts true, which matches the ticked look the shortcut box is built with in
        /// BuildStepFolder. The row's click handler flips it.
        /// </summary>
        private bool _createDesktopShortcut = true;
        private TextBlock _txtDiskSpace;

        // Step 3 Controls
        private TextBlock _txtStatus;
        private TextBlock _txtPercent;
        private Border _progressBar;
        /// <summary>
        /// Width in device-independent units shared by the progress trough and the status row
        /// beneath it, so the two stay the same width.
        /// </summary>
        private double _progressWidthMax = 360;

        // Step 4 Controls
        private Border _chkLaunchAfter;
        private TextBlock _chkLaunchMark;
        private bool _launchAfter = true;
        private string _installedPath = "";

        // Sidebar step labels
        private TextBlock _lblStep1, _lblStep2, _lblStep3, _lblStep4;

        public SetupWindow()
        {
            Title = "Hitman: Kontraktlar - O'rnatish";
            Width = 740;
            Height = 480;
            // WPF accepts AllowsTransparency = true only together with WindowStyle.None, and both
            // must be set before the window is shown. The transparent Background then lets the
            // rounded, shadowed border from BuildUI show without a rectangular frame behind it.
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;

            // Runs after the window properties are set. It assigns every control field that the
            // click handlers later use, and the handlers themselves are attached inside it.
            BuildUI();
        }

        private void BuildUI()
        {
            // The 15-unit margin on the root grid leaves transparent room around the border so
            // that its red glow has space to render inside the window.
            Grid root = new Grid { Margin = new Thickness(15) };
            Border mainBorder = new Border
            {
                CornerRadius = new CornerRadius(14),
                Background = new SolidColorBrush(Color.FromRgb(14, 16, 21)), // Premium dark background
                BorderBrush = new SolidColorBrush(Color.FromRgb(55, 15, 15)),
                BorderThickness = new Thickness(1.5),
                ClipToBounds = true,
                Effect = new DropShadowEffect { Color = Color.FromRgb(220, 20, 20), BlurRadius = 24, ShadowDepth = 0, Opacity = 0.32 }
            };

            var mainGrid = new Grid();
            // Row 0 is a fixed 38-unit title bar, and row 1 takes all remaining height for the
            // sidebar and wizard pages.
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(38) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // Title bar (frameless window drag)
            var titleBar = new Grid
            {
                Background = new SolidColorBrush(Color.FromArgb(1, 14, 16, 21)) // Makes whole bar draggable
            };
            // With WindowStyle.None there is no system caption, so this bar is how the window gets
            // moved.
            titleBar.MouseLeftButtonDown += (s, e) =>
            {
                // DragMove throws if the left button is not down, so ButtonState is checked first.
                if (e.ButtonState == MouseButtonState.Pressed) DragMove();
            };
            TextBlock lblTitle = new TextBlock
            {
                Text = "HITMAN: KONTRAKTLAR - O'RNATISH DASTURI (INSTALLER)",
                Foreground = new SolidColorBrush(Color.FromRgb(85, 90, 100)),
                FontSize = 10.5,
                FontWeight = FontWeights.Bold,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(18, 0, 0, 0)
            };
            titleBar.Children.Add(lblTitle);

            // Close is passed as the button's action. The title bar is outside the page grid and
            // stays on screen whichever page is showing.
            Border closeBtn = CreateWinButton("✕", () => Close(), true);
            var winCtrl = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(0, 0, 10, 0)
            };
            winCtrl.Children.Add(closeBtn);
            titleBar.Children.Add(winCtrl);

            Grid.SetRow(titleBar, 0);
            mainGrid.Children.Add(titleBar);

            // Content Grid (Sidebar + Body)
            var contentGrid = new Grid();
            // Column 0 is a fixed 280-unit sidebar. Column 1 takes the rest for the pages: 740
            // minus 2×15 margin minus 280 is 430, and the 1.5-unit border on each side brings that
            // to about 427.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(280) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Sidebar Divider
            System.Windows.Shapes.Rectangle vDivider = new System.Windows.Shapes.Rectangle
            {
                Width = 1,
                Fill = new LinearGradientBrush(Color.FromArgb(0, 255, 255, 255), Color.FromArgb(40, 255, 255, 255), 90),
                HorizontalAlignment = HorizontalAlignment.Right
            };
            // The 1-unit rectangle is right-aligned in the sidebar column, so it draws the divider
            // along that column's edge. The 90-degree gradient fades it from transparent at the
            // top to faint white at the bottom.
            Grid.SetColumn(vDivider, 0);
            contentGrid.Children.Add(vDivider);

            // Sidebar Content
            StackPanel sidebar = new StackPanel
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 0, 10, 10),
                Background = Brushes.Transparent
            };
            // Background is set to Transparent rather than left null, so the whole panel is
            // hit-tested. A press anywhere on the logo or labels therefore drags the window, the
            // same as the title bar.
            sidebar.MouseLeftButtonDown += (s, e) =>
            {
                if (e.ButtonState == MouseButtonState.Pressed) DragMove();
            };

            // Brand Logo PNG
            Image imgLogo = new Image
            {
                Width = 115,
                Height = 135,
                HorizontalAlignment = HorizontalAlignment.Center,
                Source = LoadLogoBitmap()
            };

            imgLogo.Effect = new DropShadowEffect { Color = Color.FromRgb(225, 10, 10), BlurRadius = 18, ShadowDepth = 0, Opacity = 0.45 };

            sidebar.Children.Add(imgLogo);

            TextBlock lblBrandTitle = new TextBlock
            {
                Text = "H I T M A N",
                Foreground = Brushes.White,
                FontSize = 20,
                FontWeight = FontWeights.ExtraBold,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 10, 0, 0)
            };
            TextBlock lblBrandSub = new TextBlock
            {
                Text = "K O N T R A K T L A R",
                Foreground = new SolidColorBrush(Color.FromRgb(235, 30, 30)),
                FontSize = 11,
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 2, 0, 16)
            };
            sidebar.Children.Add(lblBrandTitle);
            sidebar.Children.Add(lblBrandSub);

            // Steps list
            StackPanel stepsList = new StackPanel { Margin = new Thickness(18, 0, 0, 0) };
            // Only the first label is created with true, matching the agreement page, which is the
            // only visible page when the window opens. All four labels are kept in fields so that
            // their look can be changed later.
            _lblStep1 = CreateStepLabel("1. Shartnoma", true);
            _lblStep2 = CreateStepLabel("2. Papka tanlash", false);
            _lblStep3 = CreateStepLabel("3. O'rnatish", false);
            _lblStep4 = CreateStepLabel("4. Yakunlash", false);

            stepsList.Children.Add(_lblStep1);
            stepsList.Children.Add(_lblStep2);
            stepsList.Children.Add(_lblStep3);
            stepsList.Children.Add(_lblStep4);

            sidebar.Children.Add(stepsList);

            Grid.SetColumn(sidebar, 0);
            contentGrid.Children.Add(sidebar);

            // Body (Wizard Pages)
            Grid bodyGrid = new Grid { Margin = new Thickness(24, 0, 24, 12), VerticalAlignment = VerticalAlignment.Center };

            // All four pages go into the same single cell of bodyGrid. Collapsed pages take no
            // layout space, so only the Visible page sets the body's size, and it is centered
            // vertically.
            _stepAgreement = BuildStepAgreement();
            bodyGrid.Children.Add(_stepAgreement);

            _stepFolder = BuildStepFolder();
            _stepFolder.Visibility = Visibility.Collapsed;
            bodyGrid.Children.Add(_stepFolder);

            _stepProgress = BuildStepProgress();
            _stepProgress.Visibility = Visibility.Collapsed;
            bodyGrid.Children.Add(_stepProgress);

            _stepFinish = BuildStepFinish();
            _stepFinish.Visibility = Visibility.Collapsed;
            bodyGrid.Children.Add(_stepFinish);

            Grid.SetColumn(bodyGrid, 1);
            contentGrid.Children.Add(bodyGrid);

            Grid.SetRow(contentGrid, 1);
            mainGrid.Children.Add(contentGrid);

            mainBorder.Child = mainGrid;
            root.Children.Add(mainBorder);
            Content = root;
        }

        // The logo is the logo.png resource embedded in Hitman_Setup.exe. OnLoad reads it fully
        // before the stream is closed.
        private ImageSource LoadLogoBitmap()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("logo.png"))
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                // Freeze makes the bitmap read-only. WPF can then skip change tracking for it and
                // use it from any thread.
                bitmap.Freeze();
                return bitmap;
            }
        }

        // --- Wizard Step 1: Agreement (Terms & Responsibilities) ---
        private StackPanel BuildStepAgreement()
        {
            StackPanel panel = new StackPanel();

            TextBlock title = new TextBlock
            {
                Text = "FOYDALANUVCHI SHARTNOMASI",
                Foreground = Brushes.White,
                FontSize = 14,
                FontWeight = FontWeights.Bold,
                Margin = new Thickness(0,0,0,8)
            };
            panel.Children.Add(title);

            // The fixed 220-unit height, with a ScrollViewer inside, keeps the long agreement text
            // from stretching the page. The Auto scroll bar appears only when the wrapped text is
            // taller than the box.
            Border scrollBorder = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(20, 22, 28)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(40, 44, 55)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Height = 220,
                Padding = new Thickness(10)
            };

            ScrollViewer scroll = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            TextBlock legalText = new TextBlock
            {
                TextWrapping = TextWrapping.Wrap,
                Foreground = new SolidColorBrush(Color.FromRgb(180, 185, 195)),
                FontSize = 11.5,
                LineHeight = 17,
                Text = "HITMAN: KONTRAKTLAR (O'ZBEKCHA TO'LIQ DUBLYAJ)\n" +
                       "FOYDALANUVCHI SHARTNOMASI VA MAS'ULIYATDAN VOZ KECHISH\n\n" +
                       "1. LOYIHA HAQIDA:\n" +
                       "Ushbu mahsulot IO Interactive va Eidos Interactive tomonidan yaratilgan \"Hitman: Contracts\" kompyuter o'yinining o'zbek tilidagi norasmiy havaskorlik ovozli modifikatsiyasidir.\n\n" +
                       "2. MUALLIFLIK HUQUQLARI:\n" +
                       "O'yinning barcha asl materiallari, syujeti, qahramonlari, grafika va savdo belgilari ularning qonuniy mualliflariga tegishli. Ushbu dublyaj faqat o'zbek tilidagi o'yinchilar uchun madaniy va havaskorlik asosida yaratilgan.\n\n" +
                       "3. FOYDALANUVCHINING TO'LIQ MAS'ULIYATI:\n" +
                       "O'yin jarayoni (geympley), o'yin ichidagi harakatlar, qahramonning xatti-harakatlari va dasturdan foydalanish oqibatlari uchun BARCHA JAVOBGARLIK TO'LIQ FOYDALANUVCHINING O'Z ZIMMASIGA YUKLATILADI.\n\n" +
                       "4. MAS'ULIYATNING CHEKLANISHI:\n" +
                       "Dublyaj muallifi (Jamshid Olimov) o'yin mazmuni, o'yinchilarning harakatlari, shaxsiy kompyuter sozlamalari yoki ushbu dasturdan foydalanish natijasida yuzaga kelishi mumkin bo'lgan hech qanday ma'naviy, moddiy yoki huquqiy oqibatlar uchun javobgarlikni o'z zimmasiga olmaydi.\n\n" +
                       "5. ROZILIK:\n" +
                       "Dasturni o'rnatish orqali siz yuqoridagi barcha shartlarga to'liq va so'zsiz roziligingizni tasdiqlaysiz."
            };
            scroll.Content = legalText;
            scrollBorder.Child = scroll;
            panel.Children.Add(scrollBorder);

            // Checkbox: I agree
            StackPanel checkPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Margin = new Thickness(0, 12, 0, 16),
                Cursor = Cursors.Hand
            };
            _chkAgree = new Border
            {
                Width = 18,
                Height = 18,
                CornerRadius = new CornerRadius(4),
                Background = new SolidColorBrush(Color.FromRgb(25, 28, 35)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(60, 65, 80)),
                BorderThickness = new Thickness(1.5),
                Margin = new Thickness(0, 0, 8, 0)
            };
            _chkAgreeMark = new TextBlock
            {
                Text = "",
                Foreground = Brushes.White,
                FontSize = 11,
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            _chkAgree.Child = _chkAgreeMark;

            TextBlock lblCheck = new TextBlock
            {
                Text = "Shartlarga roziman va barcha mas'uliyatni o'z zimmamga olaman",
                Foreground = new SolidColorBrush(Color.FromRgb(210, 215, 225)),
                FontSize = 11.5,
                FontWeight = FontWeights.Medium,
                VerticalAlignment = VerticalAlignment.Center
            };

            checkPanel.Children.Add(_chkAgree);
            checkPanel.Children.Add(lblCheck);

            // The handler sits on the whole row, so clicking either the box or its label toggles
            // agreement. Setting Handled on the preview event also marks the paired bubbling
            // MouseLeftButtonDown as handled, because the two share one event args object.
            checkPanel.PreviewMouseLeftButtonDown += (s, e) =>
            {
                e.Handled = true;
                _isAgreed = !_isAgreed;
                UpdateAgreeCheckbox();
            };

            panel.Children.Add(checkPanel);

            // Next Button
            _btnAgreeNext = CreateActionButton("DAVOM ETISH", false, () =>
            {
                if (_isAgreed) SwitchWizardStep(2);
            });
            panel.Children.Add(_btnAgreeNext);

            return panel;
        }

        /// <summary>
        /// Repaints the agreement checkbox from _isAgreed and enables or dims the continue button
        /// to match. It has to run after every change to _isAgreed, because nothing binds these
        /// visuals to the field.
        /// </summary>
        private void UpdateAgreeCheckbox()
        {
            if (_isAgreed)
            {
                _chkAgree.Background = new SolidColorBrush(Color.FromRgb(220, 20, 20));
                _chkAgree.BorderBrush = new SolidColorBrush(Color.FromRgb(250, 40, 40));
                _chkAgreeMark.Text = "✓";
                _btnAgreeNext.Opacity = 1.0;
                _btnAgreeNext.IsEnabled = true;
            }
            else
            {
                _chkAgree.Background = new SolidColorBrush(Color.FromRgb(25, 28, 35));
                _chkAgree.BorderBrush = new SolidColorBrush(Color.FromRgb(60, 65, 80));
                _chkAgreeMark.Text = "";
                // The 0.45 opacity and IsEnabled = false go together: the dimming shows the
                // disabled state, and an element with IsEnabled false does not respond to mouse
                // input.
                _btnAgreeNext.Opacity = 0.45;
                _btnAgreeNext.IsEnabled = false;
            }
        }

        // --- Wizard Step 2: Folder Selection ---
        private StackPanel BuildStepFolder()
        {
            StackPanel panel = new StackPanel();

            TextBlock title = new TextBlock
            {
                Text = "O'RNATISH PAPKASI",
                Foreground = Brushes.White,
                FontSize = 14,
                FontWeight = FontWeights.Bold,
                Margin = new Thickness(0, 0, 0, 6)
            };
            panel.Children.Add(title);

            TextBlock desc = new TextBlock
            {
                Text = "O'yin kompyuteringizning quyidagi papkasiga o'rnatiladi:",
                Foreground = new SolidColorBrush(Color.FromRgb(150, 155, 165)),
                FontSize = 11.5,
                Margin = new Thickness(0, 0, 0, 14)
            };
            panel.Children.Add(desc);

            Grid pathGrid = new Grid { Margin = new Thickness(0, 0, 0, 12) };
            pathGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            pathGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

            // Default D: or C: path
            string defaultPath = @"C:\Games\Hitman Kontraktlar";
            // The drive-root test only decides the suggested path. With a D: drive present the
            // default becomes D:\Games\Hitman Kontraktlar; otherwise it stays on C:.
            // Directory.Exists returns false instead of throwing when the drive is missing or
            // unreadable.
            if (Directory.Exists(@"D:\"))
            {
                defaultPath = @"D:\Games\Hitman Kontraktlar";
            }

            _txtFolderPath = new TextBox
            {
                Text = defaultPath,
                Background = new SolidColorBrush(Color.FromRgb(20, 22, 28)),
                Foreground = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(50, 55, 68)),
                BorderThickness = new Thickness(1),
                Height = 36,
                FontSize = 12,
                Padding = new Thickness(8, 7, 8, 0)
            };
            Grid.SetColumn(_txtFolderPath, 0);
            pathGrid.Children.Add(_txtFolderPath);

            Border btnBrowse = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(30, 34, 44)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(60, 66, 82)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(5),
                Height = 36,
                Cursor = Cursors.Hand,
                Margin = new Thickness(8, 0, 0, 0)
            };
            TextBlock lblBrowse = new TextBlock
            {
                Text = "TALLASH...",
                Foreground = Brushes.White,
                FontSize = 11,
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            btnBrowse.Child = lblBrowse;
            // Handled stops the press at this Border, and BrowseFolder then opens its dialog
            // modally on the UI thread.
            btnBrowse.PreviewMouseLeftButtonDown += (s, e) =>
            {
                e.Handled = true;
                BrowseFolder();
            };
            Grid.SetColumn(btnBrowse, 1);
            pathGrid.Children.Add(btnBrowse);

            panel.Children.Add(pathGrid);

            // The required-space text is fixed when the page is built; nothing in this method
            // measures the chosen drive's free space.
            _txtDiskSpace = new TextBlock
            {
                Text = "Kerakli bo'sh joy: ~3.9 GB",
                Foreground = new SolidColorBrush(Color.FromRgb(140, 145, 155)),
                FontSize = 11,
                Margin = new Thickness(0, 0, 0, 14)
            };
            panel.Children.Add(_txtDiskSpace);

            StackPanel deskPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 22),
                Cursor = Cursors.Hand
            };
            // Built in the checked style, with red fill, red border and a tick, because
            // _createDesktopShortcut starts true. If that default changes, this initial look has
            // to change with it.
            _chkDesktopShortcut = new Border
            {
                Width = 18,
                Height = 18,
                CornerRadius = new CornerRadius(4),
                Background = new SolidColorBrush(Color.FromRgb(220, 20, 20)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(250, 40, 40)),
                BorderThickness = new Thickness(1.5),
                Margin = new Thickness(0, 0, 8, 0)
            };
            _chkDesktopMark = new TextBlock
            {
                Text = "✓",
                Foreground = Brushes.White,
                FontSize = 11,
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            _chkDesktopShortcut.Child = _chkDesktopMark;

            TextBlock lblDeskCheck = new TextBlock
            {
                Text = "Ish stoliga o'yin yorlig'ini (shortcut) yaratish",
                Foreground = new SolidColorBrush(Color.FromRgb(210, 215, 225)),
                FontSize = 11.5,
                VerticalAlignment = VerticalAlignment.Center
            };

            deskPanel.Children.Add(_chkDesktopShortcut);
            deskPanel.Children.Add(lblDeskCheck);

            deskPanel.PreviewMouseLeftButtonDown += (s, e) =>
            {
                e.Handled = true;
                _createDesktopShortcut = !_createDesktopShortcut;
                // Each click flips the flag first and then sets the fill and the tick from the new
                // value, so both follow the field. The border colour stays at its initial value.
                _chkDesktopShortcut.Background = _createDesktopShortcut ? new SolidColorBrush(Color.FromRgb(220, 20, 20)) : new SolidColorBrush(Color.FromRgb(25, 28, 35));
                _chkDesktopMark.Text = _createDesktopShortcut ? "✓" : "";
            };

            panel.Children.Add(deskPanel);

            // The lambda passes no arguments. Anything the installation needs from this page must
            // be read from its fields, such as _txtFolderPath and _createDesktopShortcut.
            Border btnInstall = CreateActionButton("O'RNATISHNI BOSHLASH", true, () => StartInstallation());
            panel.Children.Add(btnInstall);

            Border btnBack = new Border
            {
                Background = Brushes.Transparent,
                Height = 32,
                Cursor = Cursors.Hand,
                Margin = new Thickness(0, 10, 0, 0)
            };
            TextBlock lblBack = new TextBlock
            {
                Text = "← Orqaga",
                Foreground = new SolidColorBrush(Color.FromRgb(150, 155, 170)),
                FontSize = 12,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            btnBack.Child = lblBack;
            btnBack.PreviewMouseLeftButtonDown += (s, e) =>
            {
                e.Handled = true;
                // Going back does not reset _isAgreed, so the agreement page reappears with its
                // box still ticked and the continue button in its enabled state.
                SwitchWizardStep(1);
            };
            panel.Children.Add(btnBack);

            return panel;
        }

        private void BrowseFolder()
        {
            // Any exception from creating or showing the dialog is swallowed, and the text box
            // keeps its current value.
            try
            {
                // FolderBrowserDialog comes from Windows Forms. It opens at the path currently in
                // the text box, and the using block disposes it once it closes.
                using (System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog
                {
                    Description = "Hitman: Kontraktlar o'rnatiladigan papkani tanlang:",
                    SelectedPath = _txtFolderPath.Text
                })
                {
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string selected = dlg.SelectedPath;
                        // This suffix check puts the game in its own subfolder. Choosing E:\Games
                        // gives E:\Games\Hitman Kontraktlar, while a chosen path that already ends
                        // in Hitman Kontraktlar, in any letter case, is used unchanged.
                        if (!selected.EndsWith("Hitman Kontraktlar", StringComparison.OrdinalIgnoreCase))
                        {
                            selected = Path.Combine(selected, "Hitman Kontraktlar");
                        }
                        // Only a confirmed choice writes back to the text box. Cancelling the
                        // dialog leaves the previous or typed path in place.
                        _txtFolderPath.Text = selected;
                    }
                }
            }
            catch { }
        }

        // --- Wizard Step 3: Animated Progress ---
        private StackPanel BuildStepProgress()
        {
            StackPanel panel = new StackPanel();

            TextBlock title = new TextBlock
            {
                Text = "O'YIN O'RNATILMOQDA...",
                Foreground = Brushes.White,
                FontSize = 14,
                FontWeight = FontWeights.Bold,
                Margin = new Thickness(0, 0, 0, 6)
            };
            panel.Children.Add(title);

            TextBlock desc = new TextBlock
            {
                Text = "Iltimos kuting, o'yin fayllari va o'zbekcha dublyaj o'rnatilmoqda...",
                Foreground = new SolidColorBrush(Color.FromRgb(150, 155, 165)),
                FontSize = 11.5,
                Margin = new Thickness(0, 0, 0, 24)
            };
            panel.Children.Add(desc);

            // The trough is the empty track. Its width comes from _progressWidthMax, and its
            // 12-unit height minus a 1-unit border on each side leaves exactly the 10 units the
            // bar uses.
            Border progTrough = new Border
            {
                Width = _progressWidthMax,
                Height = 12,
                CornerRadius = new CornerRadius(6),
                Background = new SolidColorBrush(Color.FromRgb(24, 27, 34)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(46, 50, 62)),
                BorderThickness = new Thickness(1),
                HorizontalAlignment = HorizontalAlignment.Left
            };
            // The bar starts at width 0. Because it is left-aligned inside the trough, raising its
            // Width makes it grow to the right. The angle-0 gradient runs horizontally, from
            // brighter red on the left to darker red on the right.
            _progressBar = new Border
            {
                Width = 0,
                Height = 10,
                CornerRadius = new CornerRadius(5),
                HorizontalAlignment = HorizontalAlignment.Left,
                Background = new LinearGradientBrush(
                    Color.FromRgb(220, 20, 20),
                    Color.FromRgb(160, 10, 10),
                    0
                )
            };
            progTrough.Child = _progressBar;
            panel.Children.Add(progTrough);

            // The status row uses the same _progressWidthMax as the trough. Both TextBlocks share
            // this grid's single cell, so the status text lines up with the start of the track and
            // the right-aligned percentage with its end.
            Grid statusPanel = new Grid { Width = _progressWidthMax, Margin = new Thickness(0, 8, 0, 14), HorizontalAlignment = HorizontalAlignment.Left };
            _txtStatus = new TextBlock
            {
                Text = "Tayyorlanmoqda...",
                Foreground = new SolidColorBrush(Color.FromRgb(140, 145, 155)),
                FontSize = 11,
                HorizontalAlignment = HorizontalAlignment.Left
            };
            // Starts at 0% alongside the preparing message, matching the zero-width bar until
            // these fields are updated.
            _txtPercent = new TextBlock
            {
                Text = "0%",
                Foreground = Brushes.White,
                FontSize = 12,
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Right
            };
            statusPanel.Children.Add(_txtStatus);
            statusPanel.Children.Add(_txtPercent);
            panel.Children.Add(statusPanel);

            return panel;
        }
    }
}
