/*
 * Parses a XAML string into a WPF Button and prints the button's Content to the console.
 */
using System;
using System.Windows.Controls;
using System.Windows.Markup;

class TestApp {
    /// <summary>
    /// WPF controls need a single-threaded apartment thread; without this attribute, creating the
    /// Button would throw.
    /// </summary>
    [STAThread]
    static void Main() {
        string xaml = "<Button xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' Content='Test' Width='100' Height='30'/>";
        // The cast throws InvalidCastException if the XAML root element is not a Button.
        Button btn = (Button)XamlReader.Parse(xaml);
        Console.WriteLine("Parsed successfully: " + btn.Content);
    }
}
