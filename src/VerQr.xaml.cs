/*
 * Shows the driver's contact and vehicle assignment details stored in Preferences, plus a QR code
 * whose value is JSON holding the service id, a timestamp and an encrypted code. The constructor
 * computes the encrypted code once from profile fields and starts a one-minute timer. Each tick
 * rebuilds the QR JSON with the current time while reusing the same code. Any failure while
 * building the page sends the user to the main route, and the hardware back button is swallowed.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Timers;
using MelnoRen.Data.Model.Local;
using Microsoft.Extensions.Logging;
using Telerik.Maui.Controls.Compatibility.Barcode;

namespace MelnoRen;

public partial class VerQr : ContentPage
{
    private DateTime fecha;
    /// <summary>
    /// Computed once in the constructor and reused by each timer tick, so the encryption runs only
    /// once per page.
    /// </summary>
    private string codigo = "";

    public VerQr()
    {
        try
        {
            fecha = DateTime.Now;
            // Elapsed fires on a thread-pool thread, not the UI thread, which is why the handler
            // marshals its work. The first tick comes 60 seconds later, after InitializeComponent
            // has created the controls.
            System.Timers.Timer myTimer = new System.Timers.Timer();

            // Hook up the Elapsed event for the timer.
            myTimer.Elapsed += cambiarFecha;

            // Timer set for 1 minute
            myTimer.Interval = 60000;
            myTimer.Enabled = true;
            myTimer.Start();

            InitializeComponent();
            lblMensaje.Text =
                "Nombre: " + Preferences.Default.Get("NomCon", "")
                + "\nTelefono: " + Preferences.Default.Get("TelCon", "")
                + "\nTu vehiculo asignado para hoy es: " + Preferences.Default.Get("Placa", "")
                + "\n";


            // DateTime.Parse throws FormatException when "Fec" is missing or unparsable. That
            // lands in the catch and leaves the page via GoToHome.
            lblDatos.Text = "Documento: " + Preferences.Default.Get("Doc", "") +
            "\nNombre: " + Preferences.Default.Get("Nom", "") + " " + Preferences.Default.Get("Ape", "")
            + "\nProfesion: " + Preferences.Default.Get("Prf", "")
            + "\nCelular: " + Preferences.Default.Get("Cel", "")
            + "\nFecha de programacion: " + DateTime.Parse(Preferences.Default.Get("Fec", "")).ToString();


            // The last argument selects the MD5-derived key. "Usu" is stored as an int and
            // converted to text before encryption.
            codigo = EncryptURLQRCodeMidenexUnico(Preferences.Default.Get("Doc", ""), Preferences.Default.Get("Ape", ""),
                                                Preferences.Default.Get("Nom", ""), Preferences.Default.Get("Prf", ""),
                                                Preferences.Default.Get("Cel", ""), Preferences.Default.Get("Usu", 0).ToString(),
                                                Preferences.Default.Get("Tok", ""), true);

            string myQr = JsonSerializer.Serialize(new QrInfo
            {
                IdServicio = Preferences.Default.Get("idServicio", 0).ToString(),
                fecha = fecha,
                Codigo = codigo
            });

            qrCode.Value = myQr;

            lblQr.Text = "Id : " + Preferences.Default.Get("idServicio", 0).ToString() + " , Fecha : " + fecha.ToString();

            NavigationPage.SetHasNavigationBar(this, false);
        }
        catch
        {
            // GoToHome is async void and is not awaited, so navigation starts while the
            // constructor returns. It does not use the null arguments.
            GoToHome(null, null);
        }

    }

    public void cambiarFecha(Object source, ElapsedEventArgs e)
    {
        // UI properties such as qrCode.Value must be set on the main thread. The service id is
        // re-read on each tick, so a changed preference appears in the next code.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            fecha = DateTime.Now;
            string myQr = JsonSerializer.Serialize(new QrInfo
            {
                IdServicio = Preferences.Default.Get("idServicio", 0).ToString(),
                fecha = fecha,
                Codigo = codigo
            });
            qrCode.Value = myQr;

            lblQr.Text = "Id : " + Preferences.Default.Get("idServicio", 0).ToString() + " , Fecha : " + fecha.ToString();

        });
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so the Android back button does nothing
        // on this page.
        return true;
    }

    async void GoToHome(System.Object sender, EventArgs e)
    {
        // After a request this page stands in place of the shell, which has to come back first.
        if (Shell.Current == null)
        {
            Application.Current.MainPage = new AppShell();
        }
        // The absolute //MainPage route replaces the navigation stack instead of pushing onto it.
        await Shell.Current.GoToAsync("//MainPage");
    }


    public string EncryptURLQRCodeMidenexUnico(string Doc, string Ape, string Nom, string Prf, string Cel, string Usu, string tok, bool useHashing)
    {
        // Fields are joined as name/value segments, e.g. Doc 123 makes the string start with
        // /Doc/123/Ape/ followed by the surname.
        string toEncrypt = "/Doc/" + Doc + "/Ape/" + Ape + "/Nom/" + Nom + "/Prf/" + Prf + "/Cel/" + Cel + "/Usu/" + Usu + "/tok/" + tok;

        byte[] keyArray;
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

        string key = "<QR_ENCRYPTION_KEY>";
        if (useHashing)
        {
            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
            // An MD5 digest is 16 bytes, a length TripleDES accepts as a two-part key. Without
            // hashing, the key's UTF-8 bytes must be 16 or 24 bytes long or setting tdes.Key
            // throws.
            keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
            hashmd5.Clear();
        }
        else
            keyArray = UTF8Encoding.UTF8.GetBytes(key);

        TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
        tdes.Key = keyArray;
        // ECB uses no IV, so the same profile fields always encrypt to the same bytes, which keeps
        // codigo stable across page openings.
        tdes.Mode = CipherMode.ECB;
        tdes.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = tdes.CreateEncryptor();
        // PKCS7 pads to the next multiple of 8 bytes and adds a full block when the input already
        // fits. For example, a 50-byte string becomes 56 bytes, and 56 bytes become 76 Base64
        // characters.
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        tdes.Clear();
        // Base64 text lets the ciphertext sit in the QR JSON as an ordinary string.
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }
}
