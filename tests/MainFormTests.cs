/*
 * xUnit tests that drive MainForm through its named controls. Each test gets a new class instance
 * and so a fresh, shown form, which is disposed afterwards. The helpers fill the start and end
 * boxes and trigger a run by a button click, an Enter key, or a notation radio button. Every
 * helper returns the results box split into lines, so each test compares one array of blocks or
 * error messages.
 */
using System.Reflection;
using System.Windows.Forms;
using IP_Range_Deaggregator;
using Xunit;

namespace IP_Range_Deaggregator.Tests
{
  // Drives the window as Program.Main starts it: controls are found by name, typed into and clicked.
  public class MainFormTests : System.IDisposable
  {
    private readonly MainForm form = new MainForm();

    public MainFormTests()
    {
      form.Show();    // PerformClick does nothing under Mono until the form is shown
    }

    public void Dispose()
    {
      form.Dispose();
    }

    /// <summary>
    /// Searches nested containers too and takes the first match; an unknown name throws on the
    /// empty array, and a control of another type fails the cast.
    /// </summary>
    private T Find<T>(string name) where T : Control
    {
      return (T)form.Controls.Find(name, true)[0];
    }

    private string[] Deaggregate(string start, string end)
    {
      Find<TextBox>("textBoxStart").Text = start;
      Find<TextBox>("textBoxEnd").Text = end;
      Find<Button>("ButtonDeaggregate").PerformClick();
      // One string per line of output, so each block or message is one element.
      return Find<TextBox>("textBoxResults").Lines;
    }

    private string[] PressEnter(string box)
    {
      // Control.OnKeyDown raises KeyDown as a key press in the box would.
      typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
        .Invoke(Find<TextBox>(box), new object[] { new KeyEventArgs(Keys.Return) });
      return Find<TextBox>("textBoxResults").Lines;
    }

    private string[] Choose(string radioButton)
    {
      Find<RadioButton>(radioButton).Checked = true;
      return Find<TextBox>("textBoxResults").Lines;
    }

    [Fact]
    public void StartOpensTheMainWindow()
    {
      Assert.Equal("IP Range Deaggregator", form.Text);
      Assert.NotNull(form.Icon);
      Assert.True(Find<Button>("ButtonDeaggregate").Visible);
    }

    [Fact]
    public void DeaggregateGivesTheFewestBlocks()
    {
      // 1 is odd, so it stands alone as /32; 2–3 make a /31, 4–7 a /30, 8–9 a /31, and 10 is left
      // as /32.
      string[] expected = { "10.0.0.1/32", "10.0.0.2/31", "10.0.0.4/30", "10.0.0.8/31", "10.0.0.10/32" };
      Assert.Equal(expected, Deaggregate("10.0.0.1", "10.0.0.10"));
      // Reversed bounds must give the same blocks.
      Assert.Equal(expected, Deaggregate("10.0.0.10", "10.0.0.1"));
      // Clearing the results first means the assert sees output made by the Enter key, not the
      // earlier click.
      Find<TextBox>("textBoxResults").Text = "";
      Assert.Equal(expected, PressEnter("textBoxStart"));
      Find<TextBox>("textBoxResults").Text = "";
      Assert.Equal(expected, PressEnter("textBoxEnd"));
    }

    [Fact]
    public void DeaggregateCoversTheEdgesOfTheAddressSpace()
    {
      // The whole space collapses to one /0, and the top address must not run past the end of the
      // space.
      Assert.Equal(new[] { "0.0.0.0/0" }, Deaggregate("0.0.0.0", "255.255.255.255"));
      Assert.Equal(new[] { "255.255.255.255/32" }, Deaggregate("255.255.255.255", "255.255.255.255"));
    }

    [Fact]
    public void NotationRewritesTheShownBlocks()
    {
      Deaggregate("10.0.0.0", "10.0.0.5");
      Assert.Equal(new[] { "10.0.0.0  255.255.255.252", "10.0.0.4  255.255.255.254" }, Choose("radioButtonNotationNetmask"));
      Assert.Equal(new[] { "10.0.0.0  0.0.0.3", "10.0.0.4  0.0.0.1" }, Choose("radioButtonNotationWildcard"));
      Assert.Equal(new[] { "10.0.0.0/30", "10.0.0.4/31" }, Choose("radioButtonNotationPrefix"));
    }

    [Fact]
    public void NewRangeIsShownInTheChosenNotation()
    {
      Choose("radioButtonNotationWildcard");
      // 4096 addresses starting on a multiple of 16 in the third octet form one /20, which has
      // wildcard 0.0.15.255.
      Assert.Equal(new[] { "10.0.16.0  0.0.15.255" }, Deaggregate("10.0.16.0", "10.0.31.255"));
      // Errors are shown as they are, whatever notation is chosen.
      Assert.Equal(new[] { "Invalid IP address: 10.0.0" }, Deaggregate("10.0.0", "10.0.0.1"));
    }

    [Fact]
    public void InputErrorsAreReported()
    {
      Assert.Equal(new[] { "10.0.0.1/32" }, Deaggregate("10.0.0.1", "10.0.0.1"));
      Assert.Equal(new[] { "Start of range value is missing", "End of range value is missing" }, Deaggregate("", ""));
      Assert.Equal(new[] { "Start of range value is missing" }, Deaggregate("", "10.0.0.1"));
      Assert.Equal(new[] { "End of range value is missing" }, Deaggregate("10.0.0.1", ""));
      Assert.Equal(new[] { "Invalid IP address: 300.1.1.1" }, Deaggregate("300.1.1.1", "10.0.0.1"));
      // Both bad addresses are reported, start before end.
      Assert.Equal(new[] { "Invalid IP address: 1.2.3.4.5", "Invalid IP address: 256.0.0.0" }, Deaggregate("1.2.3.4.5", "256.0.0.0"));
      // The same range again after an error is computed anew, not taken from the earlier result.
      Assert.Equal(new[] { "10.0.0.1/32" }, Deaggregate("10.0.0.1", "10.0.0.1"));
    }
  }
}
