/*
 * Edits a bit-flag trim value as a set of check boxes, one for each weight from 1 to 256 plus one
 * for 16384. The constructor checks boxes to match the incoming value. OKCommand packs the checked
 * boxes back into TrimValue and closes with DialogResult true, while CancelCommand closes with
 * false.
 */
#region Using directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Simple.FileFunctions;

#endregion

namespace Simple.Settings.Wizard
{
  public partial class SpaceTrimDialog : Window
  {
    /// <summary>
    /// Only OKCommand assigns this, so after a cancel it stays 0 rather than holding the value
    /// passed to the constructor.
    /// </summary>
    public int TrimValue = 0;

    public SpaceTrimDialog(int trimValue)
    {
      InitializeComponent();
      // Any exception from SetTrimValue is swallowed, and the dialog opens with whatever boxes
      // were checked before it was thrown.
      try
      {
        SetTrimValue(trimValue);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Adds the weight of each checked box, so c1, c4 and c16384 checked gives 1 + 4 + 16384 =
    /// 16389; IsChecked is nullable, so a box that is null counts as unchecked.
    /// </summary>
    int GetTrimValue()
    {
      int result = 0;
      if (c1.IsChecked == true)
        result += 1;
      if (c2.IsChecked == true)
        result += 2;
      if (c4.IsChecked == true)
        result += 4;
      if (c8.IsChecked == true)
        result += 8;
      if (c16.IsChecked == true)
        result += 16;
      if (c32.IsChecked == true)
        result += 32;
      if (c64.IsChecked == true)
        result += 64;
      if (c128.IsChecked == true)
        result += 128;
      if (c256.IsChecked == true)
        result += 256;
      if (c16384.IsChecked == true)
        result += 16384;

      return result;
    }

    /// <summary>
    /// Works from the largest weight down, checking a box and subtracting whenever val is at least
    /// that weight; 16389 checks c16384, leaves 5, then checks c4 and c1. Boxes are only ever set
    /// here, never cleared.
    /// </summary>
    void SetTrimValue(int val)
    {
      if (val >= 16384)
      {
        c16384.IsChecked = true;
        val -= 16384;
      }
      if (val >= 256)
      {
        c256.IsChecked = true;
        val -= 256;
      }
      if (val >= 128)
      {
        c128.IsChecked = true;
        val -= 128;
      }
      if (val >= 64)
      {
        c64.IsChecked = true;
        val -= 64;
      }
      if (val >= 32)
      {
        c32.IsChecked = true;
        val -= 32;
      }
      if (val >= 16)
      {
        c16.IsChecked = true;
        val -= 16;
      }
      if (val >= 8)
      {
        c8.IsChecked = true;
        val -= 8;
      }
      if (val >= 4)
      {
        c4.IsChecked = true;
        val -= 4;
      }
      if (val >= 2)
      {
        c2.IsChecked = true;
        val -= 2;
      }
      if (val >= 1)
      {
        c1.IsChecked = true;
        val -= 1;
      }
    }

    public ICommand OKCommand
    {
      get
      {
        // A new command is built on every read of the property, and it can always execute.
        return new SimpleCommand
        {
          CanExecuteDelegate = x => { return true; },
          ExecuteDelegate = x =>
                            {
                              // TrimValue is read from the boxes before closing, so the caller
                              // finds the packed value once the dialog returns true.
                              TrimValue = GetTrimValue();
                              DialogResult = true;
                              Close();
                            }
        };
      }
    }

    public ICommand CancelCommand
    {
      get
      {
        return new SimpleCommand
        {
          CanExecuteDelegate = x => { return true; },
          ExecuteDelegate = x =>
                            {
                              DialogResult = false;
                              Close();
                            }
        };
      }
    }
  }
}
