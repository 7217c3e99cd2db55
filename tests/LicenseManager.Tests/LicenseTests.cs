/*
 * Before each test, a fresh folder under the temp path receives five small files, and a
 * LicensesCollection is built from the *.lf matches; Dispose deletes the folder afterwards. The
 * Name=Value lines set the product name (UserString1), serial (UserString2), part number
 * (UserString3), breakout suffixes (UserString5), and UserNumber1, which the assertions tie to
 * visibility and to the dashed unlock scheme. The tests cover file discovery, skipping unreadable
 * files, details and breakouts, argument checks, refused registration and ManualEntryForm
 * validation.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LicenseManager.Tests
{
    // License files in the stand-in's Name=Value format, in a folder of their own.
    public class LicenseTests : IDisposable
    {
        /// <summary>
        /// A random name keeps separate runs, and tests running side by side, out of each other's
        /// folders.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly LicensesCollection licenses;

        public LicenseTests()
        {
            Directory.CreateDirectory(folder);
            Write("Alpha.lf", "UserString1=Alpha Suite", "UserString2=1234567", "UserString3=4110", "UserString5=20,30",
                "UserNumber1=1", "RegUser=Ann Admin", "RegCompany=Acme");
            Write("Beta.lf", "UserString1=Beta Tool", "UserString3=4120", "UserString5=30", "UserNumber1=2");
            // UserNumber1=0 keeps this product out of ProductNames(true), yet it is still found as
            // a breakout of Alpha and Beta.
            Write("Hidden.lf", "UserString1=Hidden Part", "UserString3=4130", "UserNumber1=0");
            // The second line has no '=', so reading fails and this record's LicenseInfo is null.
            Write("Bad.lf", "UserString1=Broken", "not a value line");
            // Does not match *.lf, so it is never found.
            Write("notes.txt", "UserString1=Not a license");
            licenses = new LicensesCollection(new LicenseFinder(folder, "*.lf").FilesFound);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private void Write(string name, params string[] lines)
        {
            File.WriteAllLines(Path.Combine(folder, name), lines);
        }

        [Fact]
        public void FindsLicenseFilesAndListsOnlyVisibleProducts()
        {
            // Sorted because the test does not depend on the order of FilesFound; Bad.lf is found
            // even though it cannot be read.
            Assert.Equal(new[] { "Alpha.lf", "Bad.lf", "Beta.lf", "Hidden.lf" },
                new LicenseFinder(folder, "*.lf").FilesFound.Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(new[] { "Alpha Suite", "Beta Tool" }, licenses.ProductNames(true).OrderBy(n => n));
            // Without the visibility filter, Hidden Part is added but unreadable Bad.lf is not: 3
            // names.
            Assert.Equal(3, licenses.ProductNames(false).Length);
            // A folder that does not exist fails at construction time.
            Assert.Throws<FileNotFoundException>(() => new LicenseFinder(Path.Combine(folder, "missing"), "*.lf"));
        }

        [Fact]
        public void UnreadableOrMissingLicenseFileIsSkipped()
        {
            Assert.NotNull(licenses[Path.Combine(folder, "Alpha.lf")].LicenseInfo);
            Assert.Null(licenses[Path.Combine(folder, "Bad.lf")].LicenseInfo);
            // A missing file gives a null LicenseInfo rather than an exception.
            Assert.Null(new LicenseRecord(Path.Combine(folder, "missing.lf")).LicenseInfo);
            // The product name of Bad.lf was never read, so no lookup by that name can succeed.
            Assert.Null(licenses.GetLicenseByProduct("Broken"));
        }

        [Fact]
        public void ShowsDetailsAndFindsBreakoutsByPartNumber()
        {
            LicenseRecord alpha = licenses.GetLicenseByProduct("Alpha Suite");
            Licensing info = alpha.LicenseInfo;
            Assert.Equal("4110", info.PartNumber);
            Assert.Equal("1234567", info.SerialNumber);
            Assert.Equal("Ann Admin", info.UserName);
            Assert.Equal("Acme", info.Company);
            // An absent field reads as an empty string, not null.
            Assert.Equal(string.Empty, info.Email);
            Assert.True(info.Visible);
            Assert.False(info.Licensed);
            Assert.Equal(new[] { "4120", "4130" }, info.BreakoutPartNumbers);
            Assert.Equal(new[] { "4130" }, licenses.GetLicenseByProduct("Beta Tool").LicenseInfo.BreakoutPartNumbers);

            Assert.Equal(new[] { "Beta Tool", "Hidden Part" },
                licenses.GetLicenseBreakouts(alpha).Select(r => r.LicenseInfo.ProductName).OrderBy(n => n));
            Assert.Equal("Hidden Part", licenses.GetLicenseByPartNumber("4130").LicenseInfo.ProductName);
            Assert.Null(licenses.GetLicenseByPartNumber("4199"));
        }

        [Fact]
        public void EmptyPartNumberIsRejected()
        {
            // Both empty and null part numbers throw ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => licenses.GetLicenseByPartNumber(string.Empty));
            Assert.Throws<ArgumentNullException>(() => licenses.GetLicenseByPartNumber(null));
        }

        [Fact]
        public void RegistrationIsRefusedAndLeavesTheFileUnchanged()
        {
            string alpha = Path.Combine(folder, "Alpha.lf");
            string before = File.ReadAllText(alpha);
            // A plain Exception, not an ArgumentException, marks a code that was refused.
            Exception refused = Assert.Throws<Exception>(() => new Licensing(alpha).License("1234567", "98765", "Bob", "Buyer", "Bobco", "bob@example.org", "5551234"));
            Assert.Equal("Invalid Unlock Information", refused.Message);
            // Comparing the whole text shows that a refused registration writes nothing.
            Assert.Equal(before, File.ReadAllText(alpha));

            // Beta uses the dashed unlock codes of user number 2.
            Licensing beta = licenses.GetLicenseByProduct("Beta Tool").LicenseInfo;
            Assert.True(beta.UseReg2);
            // The dashed form of the code is refused too, and afterwards the record is still
            // unlicensed and has no user name.
            refused = Assert.Throws<Exception>(() => beta.License("1234567", "123-45-6", "Bob", "Buyer", "Bobco", "bob@example.org", "5551234"));
            Assert.Equal("Invalid Unlock Information", refused.Message);
            Assert.False(beta.Licensed);
            Assert.Equal(string.Empty, beta.UserName);
        }

        [Fact]
        public void RegistrationNeedsEveryField()
        {
            Licensing info = licenses.GetLicenseByProduct("Alpha Suite").LicenseInfo;
            string[] valid = { "1234567", "98765", "Bob", "Buyer", "Bobco", "bob@example.org", "5551234" };
            string[] messages = { "Serial Required", "UnlockCode Required", "FirstName Required", "LastName Required",
                "Company Required", "Email Required", "Tel Required" };
            // Each pass breaks exactly one of the seven arguments and expects the message that
            // belongs to that argument's position.
            for (int i = 0; i < valid.Length; i++)
            {
                // A clone, so that each pass starts again from the all-valid set.
                string[] args = (string[])valid.Clone();
                // The six-digit serial 123456 must fail where the seven-digit 1234567 passes;
                // every other field becomes "x".
                args[i] = i == 0 ? "123456" : "x";
                ArgumentException missing = Assert.Throws<ArgumentException>(() => info.License(args[0], args[1], args[2], args[3], args[4], args[5], args[6]));
                Assert.Equal(messages[i], missing.Message);
            }
        }

        [Fact]
        public void ManualEntryFormValidatesTheUnlockCode()
        {
            using (ManualEntryForm form = new ManualEntryForm())
            {
                form.Show();
                TextBox code = (TextBox)form.Controls["unlockCodeTextBox"];
                // The error provider is a private field, so it is read through reflection.
                ErrorProvider errors = (ErrorProvider)typeof(ManualEntryForm)
                    .GetField("errorProvider1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);

                // An empty code fails validation with the "required" text.
                Assert.False(form.ValidateChildren());
                Assert.Equal("A Serial number is required.", errors.GetError(code));

                code.Text = "abc";
                Assert.False(form.ValidateChildren());
                Assert.Equal("Serial number is not valid.", errors.GetError(code));

                // A valid code clears the error to an empty string, and UnlockCode returns the
                // text exactly as typed.
                code.Text = "123-45";
                Assert.True(form.ValidateChildren());
                Assert.Equal(string.Empty, errors.GetError(code));
                Assert.Equal("123-45", form.UnlockCode);
            }
        }
    }
}
