/*
 * Drives the licence screens through the running site. It checks the Register page reached from
 * Login, the key request mail with its encrypted server ID, and the refusal of a bad or empty key.
 * It also checks the Back button and the About page.
 */
using System.Collections.Generic;
using System.Linq;
using FOAS.CodeLibrary;
using LicenseGenerator;
using Xunit;

namespace FOAS.Tests
{
    /// <summary>
    /// The "Site" collection runs its classes one after another and hands each of them the shared
    /// Site fixture.
    /// </summary>
    [Collection("Site")]
    public class LicenceTests
    {
        private readonly Site site;

        public LicenceTests(Site site) { this.site = site; }

        private WebForm RegisterFromLogin()
        {
            WebForm web = new WebForm(site.BaseUrl);
            web.Get("Login.aspx");
            web.PostBack("lnkRegister");
            // Register is reached by a postback from Login, and the Back test relies on it having
            // been opened from there.
            Assert.EndsWith("/Register.aspx", web.Url.AbsolutePath);
            return web;
        }

        [Fact]
        public void RequestingAKeySendsTheContactDataAndTheServerId()
        {
            WebForm web = RegisterFromLogin();
            string html = web.Post(new Dictionary<string, string> { { "txtName", "Asha Rao" }, { "txtEMailID", "asha@example.com" }, { "txtPhone", "12345" }, { "txtCompany", "Acme" } }, "btnSubmit");
            Assert.Contains("License request has been sent!", html);
            string mail = site.Mails().Last();
            Assert.Contains("licence@example.com", mail);
            Assert.Contains("Asha Rao", mail);
            Assert.Contains("Acme", mail);
            // The server ID in the mail is the output of GetMacAddressDLL, passed through the same
            // EncryptText that is used for passwords.
            Assert.Contains("Server ID: " + UtilService.EncryptText(CogentLicenseService.GetMacAddressDLL()), mail);
        }

        [Fact]
        public void AKeyThatIsNotValidOrEmptyIsRefusedAndNothingIsWritten()
        {
            WebForm web = RegisterFromLogin();
            Assert.Contains("License key is invalid/ corrupted!", web.Post(new Dictionary<string, string> { { "txtRegisterKey", "not-a-key" } }, "btnRegister"));
            // An empty key gets the "registration failed" heading in front of the same message.
            Assert.Contains("License registration failed!<br/>License key is invalid/ corrupted!", web.Post(new Dictionary<string, string> { { "txtRegisterKey", "" } }, "btnRegister"));
            // Neither refusal leaves a SubTypes row whose code starts with LIC_KEY.
            Assert.Equal(0L, site.Scalar("Select Count(*) From SubTypes Where Code Like 'LIC_KEY%'"));
        }

        [Fact]
        public void BackReturnsToThePageThatOpenedRegister()
        {
            WebForm web = RegisterFromLogin();
            web.Post(null, "btnBack1");
            Assert.EndsWith("/Login.aspx", web.Url.AbsolutePath);
        }

        [Fact]
        public void AboutShowsVersionAndBuild()
        {
            WebForm web = site.Enter();
            Assert.Contains("Version 2.0&nbsp;(2.0.1)", web.Get("admin/about.aspx"));
        }
    }
}
