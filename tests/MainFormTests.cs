using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ESMon2018.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void Rows()
        {
            MainForm form = new MainForm();
            Assert.Equal("温度", form.myLab1[0].Text);
            form.Dispose();
        }
    }
}
