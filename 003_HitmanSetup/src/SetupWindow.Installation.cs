/*
 * Builds the last page of a four-step setup window, runs the install, and provides the button and
 * label factories the window uses. StartInstallation reads the folder box, shows step 3 and starts
 * a background thread. That thread either extracts a data.bin zip found beside the executable or,
 * when that file is absent, copies the executable's folder tree minus excluded items. After each
 * file it passes status text, percent and bar width back through the Dispatcher. It then
 * optionally makes a desktop shortcut and switches to step 4, or returns to step 2 on an
 * exception. FinishSetup later reads the toggle flag _launchAfter and the _installedPath recorded
 * by StartInstallation, then closes the window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace HitmanSetup
{
    public partial class SetupWindow : Window
    {
        /// <summary>
        /// Builds the step 4 content: a centered success mark and texts, a clickable launch toggle
        /// and a primary finish button wired to FinishSetup. The toggle is drawn checked (red fill
        /// and mark) from the start, and the click handler only flips _launchAfter and redraws from
        /// it, so box and flag agree only while the field's initial value is true.
        /// </summary>
        private StackPanel BuildStepFinish()
        {
            StackPanel panel = new StackPanel();
            TextBlock icon = new TextBlock
            {
                Text = "✓",
                Foreground = new SolidColorBrush(Color.FromRgb(30, 200, 60)),
                FontSize = 32,
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 0, 0, 4)
            };
            panel.Children.Add(icon);

            TextBlock title = new TextBlock
            {
                Text = "O'RNATISH MUVAFFAQIYATLI YAKUNLANDI!",
                Foreground = Brushes.White,
                FontSize = 14,
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 0, 0, 8)
            };
            panel.Children.Add(title);

            TextBlock desc = new TextBlock
            {
                Text = "Hitman: Kontraktlar o'zbek tilidagi to'liq dublyaji bilan kompyuteringizga o'rnatildi. Ish stolida o'yinni ishga tushirish uchun maxsus launcher yorlig'i yaratildi.",
                Foreground = new SolidColorBrush(Color.FromRgb(160, 165, 175)),
                FontSize = 11.5,
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = TextAlignment.Center,
                LineHeight = 17,
                Margin = new Thickness(10, 0, 10, 20)
            };
            panel.Children.Add(desc);

            // Launcher ishga tushirish checkbox elementi
            StackPanel checkStack = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 0, 0, 20), Cursor = Cursors.Hand };
            // The box and its mark are kept in fields so the click handler below can restyle them
            // after each toggle.
            _chkLaunchAfter = new Border
            {
                Width = 18, Height = 18, CornerRadius = new CornerRadius(4),
                Background = new SolidColorBrush(Color.FromRgb(220, 20, 20)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(250, 40, 40)), BorderThickness = new Thickness(1.5),
                Margin = new Thickness(0, 0, 8, 0)
            };
            _chkLaunchMark = new TextBlock
            {
                Text = "✓", Foreground = Brushes.White, FontSize = 11, FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center
            };
            _chkLaunchAfter.Child = _chkLaunchMark;

            TextBlock chkLabel = new TextBlock
            {
                Text = "O'yin launcherini hoziroq ishga tushirish", Foreground = Brushes.White, FontSize = 12, FontWeight = FontWeights.SemiBold,
                VerticalAlignment = VerticalAlignment.Center
            };
            checkStack.Children.Add(_chkLaunchAfter);
            checkStack.Children.Add(chkLabel);
            // Handling the tunneling preview event on the whole row means a click on either the
            // box or the label toggles, and marking it handled stops it from reaching elements
            // underneath.
            checkStack.PreviewMouseLeftButtonDown += (s, e) =>
            {
                e.Handled = true;
                // The flag is flipped first, and both the fill and the mark are then derived from
                // the new value; from true, a click gives false, a dark fill and an empty mark.
                _launchAfter = !_launchAfter;
                _chkLaunchAfter.Background = _launchAfter ? new SolidColorBrush(Color.FromRgb(220, 20, 20)) : new SolidColorBrush(Color.FromRgb(25, 28, 35));
                _chkLaunchMark.Text = _launchAfter ? "✓" : "";
            };
            panel.Children.Add(checkStack);

            // CreateActionButton fires its callback on mouse-down, so pressing this button closes
            // the window straight away.
            Border btnFinish = CreateActionButton("TUGATISH", true, () => { FinishSetup(); });
            panel.Children.Add(btnFinish);

            return panel;
        }

        private void FinishSetup()
        {
            // A launch is attempted only when the toggle is on and a path was recorded; a missing
            // launcher file or a failing start is silently ignored, and the window closes in every
            // case.
            if (_launchAfter && !string.IsNullOrEmpty(_installedPath))
            {
                string launcherExe = Path.Combine(_installedPath, "Hitman_Launcher.exe");
                if (File.Exists(launcherExe))
                {
                    try
                    {
                        // UseShellExecute lets the shell open the file, and setting the working
                        // directory to the install folder makes relative paths the started process
                        // uses resolve against it.
                        Process.Start(new ProcessStartInfo { FileName = launcherExe, WorkingDirectory = _installedPath, UseShellExecute = true });
                    }
                    catch { }
                }
            }
            this.Close();
        }

        /// <summary>
        /// Shows exactly one of the four step panels and whitens its sidebar label while dimming
        /// the rest; a number outside 1 to 4 hides every panel and dims every label. It touches UI
        /// elements, so the worker thread reaches it only through the Dispatcher.
        /// </summary>
        private void SwitchWizardStep(int step)
        {
            _stepAgreement.Visibility = step == 1 ? Visibility.Visible : Visibility.Collapsed;
            _stepFolder.Visibility = step == 2 ? Visibility.Visible : Visibility.Collapsed;
            _stepProgress.Visibility = step == 3 ? Visibility.Visible : Visibility.Collapsed;
            _stepFinish.Visibility = step == 4 ? Visibility.Visible : Visibility.Collapsed;

            _lblStep1.Foreground = step == 1 ? Brushes.White : new SolidColorBrush(Color.FromRgb(90, 95, 105));
            _lblStep2.Foreground = step == 2 ? Brushes.White : new SolidColorBrush(Color.FromRgb(90, 95, 105));
            _lblStep3.Foreground = step == 3 ? Brushes.White : new SolidColorBrush(Color.FromRgb(90, 95, 105));
            _lblStep4.Foreground = step == 4 ? Brushes.White : new SolidColorBrush(Color.FromRgb(90, 95, 105));
        }

        /// <summary>
        /// Checks the folder box, records the folder for FinishSetup, shows the progress step and
        /// moves the file work to a background thread so the UI thread stays responsive. The path
        /// is only trimmed and checked for emptiness here; an invalid or unwritable path surfaces
        /// later as an exception caught inside the thread.
        /// </summary>
        private void StartInstallation()
        {
            string targetDir = _txtFolderPath.Text.Trim();
            if (string.IsNullOrEmpty(targetDir))
            {
                MessageBox.Show("Iltimos, o'rnatish papkasini ko'rsating!", "Xatolik", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            _installedPath = targetDir;
            SwitchWizardStep(3); // Progress bar ekraniga o'tish

            // Fon rejimida fayllarni ochish va arxivdan ajratib olish oqimi (UI Freeze bo'lmasligi uchun)
            Thread installThread = new Thread(() =>
            {
                try
                {
                    // The folder of the running executable serves both as the place to look for
                    // data.bin and as the root of the fallback copy.
                    string sourceDir = AppDomain.CurrentDomain.BaseDirectory;

                    // Kerakli kataloglarni yaratish
                    if (!Directory.Exists(targetDir))
                    {
                        Directory.CreateDirectory(targetDir);
                    }

                    // Arxiv data.bin hajmi katta - birdan RAM'ga yuklamaymiz
                    string dataFilePath = Path.Combine(sourceDir, "data.bin");

                    if (File.Exists(dataFilePath))
                    {
                        // Archive fayllarni stream orqali oldindan RAM ga yuklab o'rniga chiqarish (System.IO.Compression.FileSystem)
                        using (ZipArchive archive = ZipFile.OpenRead(dataFilePath))
                        {
                            // The prefix always ends with a separator, so a sibling such as
                            // C:\Game2 fails the test against a target of C:\Game instead of
                            // passing as a match.
                            string baseFull = Path.GetFullPath(targetDir);
                            string basePrefix = baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseFull : baseFull + Path.DirectorySeparatorChar;
                            // Progress counts every entry, directory records included, so the
                            // percent follows the entry index; with 200 entries, the 50th entry
                            // reports 25%.
                            int totalEntries = archive.Entries.Count;
                            for (int i = 0; i < totalEntries; i++)
                            {
                                ZipArchiveEntry entry = archive.Entries[i];
                                // Combining and then normalizing resolves any .. segments in the
                                // entry name; an entry that resolves outside the target folder is
                                // skipped with no progress update.
                                string entryPath = Path.GetFullPath(Path.Combine(targetDir, entry.FullName));
                                if (!entryPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase)) continue;

                                // A zip entry with an empty Name is a directory record, because
                                // its full name ends with a separator.
                                if (string.IsNullOrEmpty(entry.Name))
                                {
                                    // Direktoriya bo'lsa
                                    if (!Directory.Exists(entryPath)) Directory.CreateDirectory(entryPath);
                                }
                                else
                                {
                                    // Faylning asosiy ota papkasini oldindan ishonchli tekshirib olish
                                    string dir = Path.GetDirectoryName(entryPath);
                                    if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

                                    // Existing files are overwritten, so running the install again
                                    // over an earlier one replaces its files.
                                    entry.ExtractToFile(entryPath, true);
                                    
                                    // UI interfeysini dinamik yangilash
                                    double pct = (double)(i + 1) / totalEntries * 100;
                                    // The name is held in a variable declared inside the loop, so
                                    // each Invoke lambda captures that iteration's value.
                                    string fileName = entry.Name;
                                    // Invoke blocks the worker until the UI thread has applied the
                                    // update, so each file waits for its own redraw before the
                                    // next entry is extracted.
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        // Names longer than 28 characters are cut to their first
                                        // 25 plus three dots, so a 40-character name shows as 28
                                        // characters.
                                        _txtStatus.Text = "O'rnatilmoqda: " + (fileName.Length > 28 ? fileName.Substring(0, 25) + "..." : fileName);
                                        // The {0:0} format rounds to a whole number, so 33.33
                                        // shows as 33%.
                                        _txtPercent.Text = string.Format("{0:0}%", pct);
                                        // The bar is never narrower than 4 units, so a sliver
                                        // stays visible at 0%; at 50% with the maximum of 360 it is
                                        // 180 wide.
                                        _progressBar.Width = Math.Max(4, _progressWidthMax * (pct / 100.0));
                                    });
                                }
                            }
                        }
                    }
                    else
                    {
                        // Ko'chiriladigan fayllarni oldindan aniqlab olish (progress hisob-kitobi uchun)
                        List<string> filesToCopy = new List<string>();
                        // Fallback mode copies the whole executable folder; these names are
                        // compared case-insensitively against the start of each relative path to
                        // leave those trees out.
                        string[] excludedDirs = new[] { ".git", ".gemini", "tools", "generated_npc_voices", "BACKUP_AUDIO_ORIGINAL" };
                        // All files are listed before any copying so the total for the percentage
                        // is known up front.
                        foreach (string filePath in Directory.GetFiles(sourceDir, "*.*", SearchOption.AllDirectories))
                        {
                            // The relative path comes from cutting off the source folder and any
                            // leading slashes of either kind.
                            string relativePath = filePath.Substring(sourceDir.Length).TrimStart('\\', '/');
                            bool isExcluded = false;
                            foreach (string dir in excludedDirs)
                            {
                                if (relativePath.StartsWith(dir, StringComparison.OrdinalIgnoreCase))
                                {
                                    isExcluded = true;
                                    break;
                                }
                            }
                            // Script files, the installer executable and the archive itself are
                            // dropped wherever they sit in the tree.
                            if (filePath.EndsWith(".py", StringComparison.OrdinalIgnoreCase) || filePath.EndsWith(".pyc", StringComparison.OrdinalIgnoreCase)) isExcluded = true;
                            if (Path.GetFileName(filePath).Equals("Hitman_Setup.exe", StringComparison.OrdinalIgnoreCase)) isExcluded = true;
                            if (Path.GetFileName(filePath).Equals("data.bin", StringComparison.OrdinalIgnoreCase)) isExcluded = true;

                            if (!isExcluded) filesToCopy.Add(filePath);
                        }

                        // Olib chiqiladigan arxiv mavjud bo'lmagan ochiq rejalash taqdirida kengaytirilgan nusxa ko'chirilishi (Fallback recursive copy)
                        int total = filesToCopy.Count;
                        for (int i = 0; i < total; i++)
                        {
                            string file = filesToCopy[i];
                            string fileRelative = file.Substring(sourceDir.Length).TrimStart('\\', '/');
                            string destFile = Path.Combine(targetDir, fileRelative);
                            string destDir = Path.GetDirectoryName(destFile);
                            if (!Directory.Exists(destDir)) Directory.CreateDirectory(destDir);

                            // Overwrite is enabled, so a file already present at the destination
                            // is replaced.
                            File.Copy(file, destFile, true);
                            
                            // Same percent rule as the zip branch: with 8 files, the 3rd copied
                            // reports 37.5, shown as 38%.
                            double pct = (double)(i + 1) / total * 100;
                            string fileName = Path.GetFileName(file);
                            this.Dispatcher.Invoke(() =>
                            {
                                _txtStatus.Text = "Ko'chirilmoqda: " + (fileName.Length > 28 ? fileName.Substring(0, 25) + "..." : fileName);
                                _txtPercent.Text = string.Format("{0:0}%", pct);
                                _progressBar.Width = Math.Max(4, _progressWidthMax * (pct / 100.0));
                            });
                        }
                    }

                    // Launcher Windows 7 uchun Ish stoli yorlig'ini (Shortcut) yaratish
                    if (_createDesktopShortcut)
                    {
                        // The status text is posted to the UI first, because the shortcut call
                        // that follows runs on this worker thread.
                        this.Dispatcher.Invoke(() => { _txtStatus.Text = "Ish stoliga yorliq yaratilmoqda..."; });
                        CreateDesktopShortcut(targetDir);
                    }

                    // Yakunlovchi progress
                    Thread.Sleep(500);
                    // The 500 ms sleep above keeps the final progress state on screen for half a
                    // second before step 4 replaces it.
                    this.Dispatcher.Invoke(() => { SwitchWizardStep(4); });
                }
                catch (Exception ex)
                {
                    // A failure in folder creation, extraction or copying sends the user back to
                    // the folder step with the exception message; files already written are left
                    // in place.
                    this.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show("O'rnatish jarayonida xatolik yuz berdi:\n" + ex.Message, "Xatolik", MessageBoxButton.OK, MessageBoxImage.Error);
                        SwitchWizardStep(2);
                    });
                }
            });
            // As a background thread it does not keep the process alive once the foreground
            // threads have ended.
            installThread.IsBackground = true;
            installThread.Start();
        }

        // Dinamik (late-binding) orqali Windows Script Host yorlig'ini yaratish
        private void CreateDesktopShortcut(string targetDir)
        {
            // Returns quietly when the WScript.Shell ProgID is not registered, and swallows any
            // COM error, so a shortcut problem never reaches the install thread's error handler.
            try
            {
                Type wshShellType = Type.GetTypeFromProgID("WScript.Shell");
                if (wshShellType == null) return;

                dynamic wshShell = Activator.CreateInstance(wshShellType);
                string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                string lnkPath = Path.Combine(desktopPath, "Hitman - Kontraktlar.lnk");
                string launcherExe = Path.Combine(targetDir, "Hitman_Launcher.exe");
                // If the launcher file is absent, the shortcut targets the second executable name
                // instead, and the link is saved either way.
                if (!File.Exists(launcherExe)) launcherExe = Path.Combine(targetDir, "HitmanContracts.exe");

                dynamic shortcut = wshShell.CreateShortcut(lnkPath);
                shortcut.TargetPath = launcherExe;
                shortcut.WorkingDirectory = targetDir;
                shortcut.Description = "Hitman: Kontraktlar O'zbekcha Dublyaj";
                // The ",0" suffix selects the first icon resource inside the target executable.
                shortcut.IconLocation = launcherExe + ",0";
                shortcut.Save();
            }
            catch { }
        }

        /// <summary>
        /// The two colors match the active and inactive styles SwitchWizardStep applies, so labels
        /// look the same before and after the first step switch.
        /// </summary>
        private TextBlock CreateStepLabel(string text, bool isActive)
        {
            return new TextBlock
            {
                Text = text,
                Foreground = isActive ? Brushes.White : new SolidColorBrush(Color.FromRgb(90, 95, 105)),
                FontSize = 11.5,
                FontWeight = FontWeights.SemiBold,
                Margin = new Thickness(0, 3, 0, 3)
            };
        }

        /// <summary>
        /// Builds a rounded 44-unit-high Border that acts as a button. Primary buttons get a red
        /// gradient, a red glow and a brighter gradient on hover; secondary ones get a dark fill, a
        /// thin border and a lighter hover fill. The action runs on mouse-down with the event
        /// marked handled, and there is no pressed or released state.
        /// </summary>
        private Border CreateActionButton(string text, bool isPrimary, Action onClick)
        {
            Border btn = new Border
            {
                CornerRadius = new CornerRadius(7), Height = 44, Cursor = Cursors.Hand
            };
            TextBlock txt = new TextBlock
            {
                Text = text, Foreground = Brushes.White, FontSize = 13.5, FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center
            };
            btn.Child = txt;

            // A 90-degree angle runs the gradient from top to bottom.
            LinearGradientBrush redGrad = new LinearGradientBrush(Color.FromRgb(220, 20, 20), Color.FromRgb(160, 10, 10), 90.0);

            if (isPrimary)
            {
                btn.Background = redGrad;
                btn.Effect = new System.Windows.Media.Effects.DropShadowEffect
                {
                    Color = Color.FromRgb(220, 20, 20),
                    BlurRadius = 12,
                    ShadowDepth = 0,
                    Opacity = 0.45
                };
                btn.MouseEnter += (s, e) => { btn.Background = new LinearGradientBrush(Color.FromRgb(245, 30, 30), Color.FromRgb(190, 15, 15), 90.0); };
                // Mouse leave restores the shared brush created above rather than building a new
                // one.
                btn.MouseLeave += (s, e) => { btn.Background = redGrad; };
            }
            else
            {
                btn.Background = new SolidColorBrush(Color.FromRgb(28, 32, 42));
                btn.BorderBrush = new SolidColorBrush(Color.FromRgb(55, 60, 75));
                btn.BorderThickness = new Thickness(1.2);
                btn.MouseEnter += (s, e) => { btn.Background = new SolidColorBrush(Color.FromRgb(38, 44, 58)); };
                btn.MouseLeave += (s, e) => { btn.Background = new SolidColorBrush(Color.FromRgb(28, 32, 42)); };
            }

            btn.PreviewMouseLeftButtonDown += (s, e) => { e.Handled = true; onClick(); };

            return btn;
        }

        /// <summary>
        /// Builds a small transparent 34 by 28 button. With isClose set, the hover fill is red
        /// rather than dark gray, and hover whitens the glyph until the mouse leaves.
        /// </summary>
        private Border CreateWinButton(string text, Action onClick, bool isClose = false)
        {
            Border btn = new Border
            {
                Width = 34, Height = 28, CornerRadius = new CornerRadius(5),
                Background = Brushes.Transparent, Cursor = Cursors.Hand
            };
            TextBlock txt = new TextBlock
            {
                Text = text, Foreground = new SolidColorBrush(Color.FromRgb(160, 165, 175)), FontSize = 12, FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center
            };
            btn.Child = txt;

            btn.MouseEnter += (s, e) => { btn.Background = isClose ? new SolidColorBrush(Color.FromRgb(210, 30, 30)) : new SolidColorBrush(Color.FromRgb(40, 44, 55)); txt.Foreground = Brushes.White; };
            btn.MouseLeave += (s, e) => { btn.Background = Brushes.Transparent; txt.Foreground = new SolidColorBrush(Color.FromRgb(160, 165, 175)); };
            // Like the action buttons, it acts on mouse-down and marks the event handled, so the
            // press does not reach handlers on elements beneath it.
            btn.PreviewMouseLeftButtonDown += (s, e) => { e.Handled = true; onClick(); };

            return btn;
        }
    }
}
