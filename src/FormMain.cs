/*
 * Fetches a tracker page, turns its markup into text for txtResult, and optionally re-uploads or
 * saves the page's images. On the UI thread, btnGrab_Click fills the shared Settings (TempFile,
 * DoNothing, Upload, SavePath) and starts m_worker; worker_DoWork then calls Operation, which
 * downloads the page, calls Parse, and passes m_lstImages to UploadImages or DownloadImages. Code
 * on the worker thread updates controls through Invoke with SetText and SetValue. Cancellation is
 * a flag that the loops check before each image; worker_DoWork turns it into e.Cancel, and
 * worker_RunWorkerCompleted then reports the run and unlocks txtResult.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.NetworkInformation;

namespace ObsaVik
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Image links from the last successful Parse, replaced wholesale by the chosen parser's
        /// GetImages result; during upload each entry is also the exact text searched for in
        /// txtResult.
        /// </summary>
        private List<string> m_lstImages;
        private List<string> m_oldImages;
        /// <summary>
        /// Created anew at the start of every Operation run and shared by the page download and
        /// both image loops.
        /// </summary>
        private WebClient m_webClient;
        private BackgroundWorker m_worker;
        /// <summary>
        /// TEMP folder with a trailing backslash; Operation compares Settings.TempFile against this
        /// plus "tmp.html" to tell a page to download from a file picked with Shift+click.
        /// </summary>
        private string m_tempFolder;


        #region FormStuff

        public FormMain()
        {
            InitializeComponent();
            m_tempFolder = Environment.GetEnvironmentVariable("TEMP") + "\\";
            m_lstImages = new List<string>();
            m_oldImages = new List<string>();
            // This default equals m_tempFolder + "tmp.html", so a first run downloads the page
            // rather than reading a picked file.
            Settings.TempFile = Environment.GetEnvironmentVariable("TEMP") + "\\tmp.html";
            //Background Worker
            m_worker = new BackgroundWorker();
            // Needed for CancelAsync, which throws InvalidOperationException on a worker that does
            // not support cancellation.
            m_worker.WorkerSupportsCancellation = true;
            m_worker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            m_worker.DoWork +=
                new DoWorkEventHandler(worker_DoWork);
        }


        #region SetTextSetValue
        //Set Text
        private delegate void SetTextCallback(Control control, string text);
        /// <summary>
        /// Invoke target for worker-thread code, so the assignment itself runs on the UI thread.
        /// </summary>
        private void SetText(Control control, string text)
        {
            control.Text = text;
        }

        private delegate void SetValueCallback(ProgressBar bar, int value, int max);
        private void SetValue(ProgressBar bar, int value, int max)
        {
            // Maximum goes first because Value must lie within Minimum..Maximum; with 11 images, i
            // = 10 gives max 10, value 10, where the old Maximum could reject it.
            bar.Maximum = max;
            bar.Value = value;
        }
        #endregion

        /// <summary>
        /// e.Cancelled is also true when Parse called CancelAsync for a missing file or unknown
        /// tracker, so those runs end with the cancellation message too; both branches unlock
        /// txtResult and empty the bar.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                Program.ShowError("Операция была отменена!");
                txtResult.ReadOnly = false;
                progBar.Value = 0;
            }
            else
            {
                // Counts only images whose three upload attempts all failed during this run;
                // download failures never add to it.
                if (Settings.imagesErrors == 0)
                {
                    Program.ShowInformation("Готово");
                }
                else
                {
                    Program.ShowInformation("Готово!\nНе загружено изображений: " + Settings.imagesErrors.ToString());
                }
                txtResult.ReadOnly = false;
                progBar.Value = 0;
            }
        }
        #endregion
             
        private void ChooseSavePath()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // If the dialog is cancelled, SavePath keeps whatever it held before.
                Settings.SavePath = dialog.SelectedPath;
            }
        }
      
        /// <summary>
        /// Per link: resolve the direct image URL, download it into memory, upload it, trim the
        /// response to a link and swap that link into txtResult. Cancellation is checked once per
        /// image, before its work, so an upload in progress finishes first.
        /// </summary>
        private void UploadImages(BackgroundWorker bw)
        {
            for (int i = 0; i <= m_lstImages.Count - 1; i++)
            {
                m_oldImages.Add(m_lstImages[i]);
                if (bw.CancellationPending)
                {
                    return;
                }
                try
                {
                    string image = ImgHosts.ImgHostValidator.RecognizeHost(m_lstImages[i]);
                    MemoryStream ms = new MemoryStream(m_webClient.DownloadData(image));
                    // Integer division: 61439 bytes gives 59 and is uploaded; 61440 gives 60 and
                    // is skipped, leaving the original link, counting no error and not moving the
                    // bar.
                    if (ms.Length / 1024 >= 60)
                    {
                        continue;
                    }

                    bool trying = true;
                    String tmp; int retries = 0;

                    // Up to three upload attempts per image. A response counts as failed when it
                    // contains "Ошибка". After the third failure the image is counted in
                    // Settings.imagesErrors and its link is left as it is.
                    do
                    {
                        // Rewound so that each attempt sends the image from its first byte,
                        // wherever an earlier attempt left the position.
                        ms.Position = 0;
                        tmp = UploadImage.UploadFileEx(ms, Path.GetFileName(image), "image/jpeg");
                        if (!tmp.Contains("Ошибка"))
                            break;

                        retries++;
                        if (retries == 3)
                        {
                            trying = false;
                            Settings.imagesErrors += 1;
                        }
                    }
                    while (trying);
                    if (!trying)
                    {
                        continue;
                    }
                    tmp = tmp.Replace("value=\"", "");
                    tmp = tmp.Replace("\\", "");
                    tmp = tmp.Remove((tmp.Length - 1), 1);
                    if (txtResult.InvokeRequired)
                    {
                        SetTextCallback d = new SetTextCallback(SetText);
                        // Replace swaps every occurrence of the original link, so a link repeated
                        // in the text is converted in one pass.
                        txtResult.Invoke(d, new object[] { txtResult, txtResult.Text.Replace(m_lstImages[i], tmp) });
                    }
                    else
                    {
                        txtResult.Text = txtResult.Text.Replace(m_lstImages[i], tmp);
                    }

                    if (progBar.InvokeRequired)
                    {
                        SetValueCallback d = new SetValueCallback(SetValue);
                        // Bar value i over a maximum of Count - 1: with 4 images it reads 0/3,
                        // 1/3, 2/3, 3/3.
                        progBar.Invoke(d, new object[] { progBar, i, m_lstImages.Count - 1 });
                    }
                    else
                    {
                        progBar.Maximum = m_lstImages.Count;
                    }
                }
                catch (WebException ex)
                {
                    // Only connection failures are shown; other web errors such as a missing file
                    // drop the image silently, and the loop goes on with the next link either way.
                    if (ex.Status == WebExceptionStatus.ConnectFailure)
                    {
                        Program.ShowError(ex.Message);
                    }
                }
                catch (Exception ex)
                {
                    // Any other error is shown for this image alone, and the loop carries on.
                    Program.ShowError(ex.Message);
                }

            }
        }

        /// <summary>
        /// Saves each image under the file name of its direct link into Settings.SavePath. Two URLs
        /// with the same file name write to the same path, and the later one overwrites the earlier.
        /// </summary>
        private void DownloadImages(BackgroundWorker bw)
        {
            for (int i = 0; i <= m_lstImages.Count - 1; i++)
            {
                if (bw.CancellationPending)
                {
                    return;
                }

                try
                {
                    string image = ImgHosts.ImgHostValidator.RecognizeHost(m_lstImages[i]);
                    m_webClient.DownloadFile(image,
                        string.Format("{0}\\{1}", Settings.SavePath, Path.GetFileName(image)));
                }
                catch (WebException ex)
                {
                    if (ex.Status == WebExceptionStatus.ConnectFailure)
                    {
                        Program.ShowError(ex.Message);
                    }
                    // A failed image skips the progress update; an exception other than
                    // WebException is not caught here, reaches Operation's handler and ends the
                    // whole run.
                    continue;
                }

                if (progBar.InvokeRequired)
                {
                    SetValueCallback d = new SetValueCallback(SetValue);
                    progBar.Invoke(d, new object[] { progBar, i, m_lstImages.Count - 1 });
                }
                else
                {
                    progBar.Maximum = m_lstImages.Count;
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. Downloads the page to Settings.TempFile unless a local file was
        /// picked with Shift+click, fills txtResult, then handles the images according to the
        /// options chosen in btnGrab_Click. Any exception is shown and ends the run early.
        /// </summary>
        private object Operation(BackgroundWorker bw)
        {
            try
            {
                // Reset so the completion summary counts only this run.
                Settings.imagesErrors = 0;
                m_webClient = new WebClient();
                // A local file picked with Shift+click is parsed as it is.
                if (Settings.TempFile == m_tempFolder + "tmp.html")
                {
                    // A malformed URL makes new Uri throw UriFormatException, which the catch
                    // below shows.
                    m_webClient.DownloadFile(new Uri(txtUrl.Text), Settings.TempFile);
                }
                // If Parse requested cancellation, the image loop below returns at its first
                // check, so no image is touched.
                Parse();
                if (!Settings.DoNothing)
                {
                    if (Settings.Upload)
                    {
                        UploadImages(bw);
                    }
                    else
                    {
                        DownloadImages(bw);
                    }

                }

            }
            catch (Exception ex)
            {
                Program.ShowError(ex.Message);
            }
            return 0;
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            e.Result = Operation(worker);
            // Checked after Operation returns, so a cancel requested at any moment, Parse's
            // included, marks the run as cancelled even if the loop had already finished.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void btnGrab_Click(object sender, EventArgs e)
        {
            // Shift+click on an idle worker picks a local HTML file and skips the options dialog,
            // so DoNothing, Upload and SavePath keep their last values; Parse still chooses the
            // parser from txtUrl, so that box must still name a supported tracker.
            if ((ModifierKeys & Keys.Shift) != 0 && !m_worker.IsBusy)
            {
                OpenFileDialog dialog = new OpenFileDialog();
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Program.ShowError("sss");
                    Settings.TempFile = dialog.FileName;
                }
                else
                {
                    return;
                }
            }
            else
            {
                if (m_worker.IsBusy == false)
                {
                    // Resets a file picked earlier with Shift+click; this exact value is what
                    // makes Operation download the page.
                    Settings.TempFile = m_tempFolder + "tmp.html";
                    // Yes uploads the images, No saves them to a folder chosen first, and any
                    // other answer only fetches the text.
                    switch (Program.ShowOptions("Нажмите \"Да\" для загрузки изображений на Медиазону\n\"Нет\" - для сохранения изображения на локальном диске\n\"Отмена\" - ничего не делать (Просто получить код)"))
                    {
                        case DialogResult.Yes:
                            Settings.DoNothing = false;
                            Settings.Upload = true;
                            break;
                        case DialogResult.No:
                            Settings.DoNothing = false;
                            ChooseSavePath();
                            Settings.Upload = false;
                            break;
                        default:
                            Settings.DoNothing = true;
                            break;
                    }
                    // Stays read-only until worker_RunWorkerCompleted; the Shift+click path does
                    // not lock it.
                    txtResult.ReadOnly = true;
                }
                else
                {
                    Program.ShowError("Уже выполняется одна операция!");
                    return;
                }
            }
            // Reached only with an idle worker, because the busy case returns above; Shift held
            // while busy falls into that busy branch.
            m_worker.RunWorkerAsync();
        }

        /// <summary>
        /// Picks the parser whose host string is the first found in txtUrl, in the order written;
        /// on success its text replaces txtResult and its image list replaces m_lstImages, while on
        /// failure both stay as they were.
        /// </summary>
        private void Parse()
        {
            string final = "";
            if (!File.Exists(Settings.TempFile))
            {
                Program.ShowError("Файл для обработки не найден. \nЗабыли получить оформление?");
                // CancelAsync only raises the flag; Operation keeps going, but the image loop
                // exits at once and worker_DoWork reports the run as cancelled.
                m_worker.CancelAsync();
                return;
            }
            if (txtUrl.Text.Contains("rustorka.com"))
            {
                final = Trackers.RustorkaCom.Parse();
                m_lstImages = Trackers.RustorkaCom.GetImages();
            }
            else if (txtUrl.Text.Contains("rutracker.org"))
            {
                final = Trackers.TorrentsRu.Parse();
                m_lstImages = Trackers.TorrentsRu.GetImages();
            }
            else if (txtUrl.Text.Contains("rutor.org"))
            {
                final = Trackers.RutorOrg.Parse();
                m_lstImages = Trackers.RutorOrg.GetImages();
            }
            else if (txtUrl.Text.Contains("bigfangroup.org"))
            {
                final = Trackers.BigFanGroup.Parse();
                m_lstImages = Trackers.BigFanGroup.GetImages();
            }
            else if (txtUrl.Text.Contains("mz-tracker.net"))
            {
                final = Trackers.MzTracker.Parse();
                m_lstImages = Trackers.MzTracker.GetImages();
            }
            else if (txtUrl.Text.Contains("tb.animereactor.ru"))
            {
                final = Trackers.Animereactor.Parse();
                m_lstImages = Trackers.Animereactor.GetImages();
            }
            else if (txtUrl.Text.Contains("tfile.ru"))
            {
                final = Trackers.TFile.Parse();
                m_lstImages = Trackers.TFile.GetImages();
            }
            else if (txtUrl.Text.Contains("nnm-club.ru"))
            {
                final = Trackers.NnmClub.Parse();
                m_lstImages = Trackers.NnmClub.GetImages();
            }
            else if (txtUrl.Text.Contains("torrents.net.ua"))
            {
                final = Trackers.TorrentsNetUA.Parse();
                m_lstImages = Trackers.TorrentsNetUA.GetImages();
            }
            else
            {
                Program.ShowError("Класс для обработки данного трекера не найден\nСообщите для добавления");
                m_worker.CancelAsync();
                return;
            }
            // Parse runs on the worker thread through Operation, so the Invoke branch is the usual
            // path.
            if (txtResult.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                txtResult.Invoke(d, new object[] { txtResult, final });
            }
            else
            {
                txtResult.Text = final;
            }
        }



        private void btnExit_Click(object sender, EventArgs e)
        {
            if (!m_worker.IsBusy)
            {
                Application.Exit();
                return;
            }
            if (Program.ShowQuestion("Идет обработка!\nВы уверены, что хотите прервать операцию и выйти?") == DialogResult.Yes)
            {
                // Cancellation is only requested; Application.Exit does not wait for the worker to
                // stop.
                m_worker.CancelAsync();
                Application.Exit();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (m_worker.IsBusy && Program.ShowQuestion("Отменить операцию?") == DialogResult.Yes)
            {
                m_worker.CancelAsync();
                // The bar is emptied at once, though the worker may move it again before it
                // reaches its next cancellation check.
                progBar.Value = 0;
            }
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            txtResult.Focus();
        }


        private void btnToClipboard_Click(object sender, EventArgs e)
        {
            try
            {
                // Reachable only while the text is non-empty, since txtResult_TextChanged disables
                // the button otherwise and Clipboard.SetText rejects an empty string; other
                // failures, such as a busy clipboard, are shown.
                Clipboard.SetText(txtResult.Text);
            }
            catch (Exception ex)
            {
                Program.ShowError(ex.Message);
            }
        }

        private void txtResult_TextChanged(object sender, EventArgs e)
        {
            // Keeps the clipboard button in step with the text, starting from the disabled state
            // set in the designer.
            if (txtResult.Text.Length == 0)
                btnToClipboard.Enabled = false;
            else
                btnToClipboard.Enabled = true;
        }

        private void txtResult_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                txtResult.SelectAll();
            }
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            // Clearing the text fires TextChanged, which disables the clipboard button; nothing
            // here checks whether the worker is running.
            txtResult.Text = string.Empty;
            txtUrl.Text = string.Empty;
            progBar.Value = 0;
            txtUrl.Focus();
        }

    }
}
