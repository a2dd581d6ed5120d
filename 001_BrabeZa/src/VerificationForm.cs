/*
 * A fixed-size form that leads the user through activation with a code. A CardLayoutPanel holds
 * four views keyed by EActivationStage, and ShowView switches between them and records Stage.
 * Next, or Enter in the code box, checks and trims the code. If the network is online it shows the
 * progress view and calls ActivationManager.Activate. Otherwise it goes straight to the error
 * view. The manager's ProgressChanged and ActivationCompleted events are marshalled onto the UI
 * thread. They move the progress bar, then show Success or Error depending on the activation
 * source. From the error view, Try Again returns to code entry and Exit closes the form with Stage
 * set to Failed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrabeZa
{
	public class VerificationForm : Form
	{
		private readonly ActivationManager _activationManager;
		private readonly EActivationSource _activationSource;

		private IContainer components;
		private CardLayoutPanel cardLayoutPanel;

		/// <summary>
		/// Each view is registered with cardLayoutPanel under its stage in the constructor, and
		/// only ShowView switches between them.
		/// </summary>
		private readonly ActivationPanel _activationView = new ActivationPanel();
		private readonly ConfigDownloadPanel _cfgDownloadView = new ConfigDownloadPanel();
		private readonly ActivationSuccessPanel _successView = new ActivationSuccessPanel();
		private readonly ActivationErrorPanel _errorView = new ActivationErrorPanel();

		public VerificationForm(ActivationManager activationManager, EActivationSource activationSource)
		{
			_activationManager = activationManager;
			_activationSource = activationSource;

			InitializeComponent();
			Icon = MainForm.MainIcon;


			cardLayoutPanel.AddView(EActivationStage.EnterCode, _activationView);
			cardLayoutPanel.AddView(EActivationStage.ConfigProgress, _cfgDownloadView);
			cardLayoutPanel.AddView(EActivationStage.Success, _successView);
			cardLayoutPanel.AddView(EActivationStage.Error, _errorView);

			_activationView.BackButton.Click += (s, e) => Close();
			// Hidden when the form opened after app start, so the entry view then offers only
			// Next.
			_activationView.BackButton.Visible = _activationSource != EActivationSource.AfterAppStart;
			_activationView.NextButton.Click += NextButton_Click;
			_activationView.TextControl.KeyDown += TextControl_KeyDown;
			_successView.OkButton.Click += (s, e) => Close();
			// Sets Failed directly rather than through ShowView, so no card changes before
			// closing. A caller reading Stage afterwards sees Failed.
			_errorView.ExitButton.Click += (s, e) => { Stage = EActivationStage.Failed; Close(); };
			_errorView.TryAgainButton.Click += TryAgainButton_Click;

			// These events may be raised off the UI thread, so both handlers re-invoke themselves
			// on the form's thread.
			activationManager.ActivationCompleted += ActivationManager_ActivationCompleted;
			activationManager.ProgressChanged += ActivationManager_ProgressChanged;

			ShowView(EActivationStage.EnterCode);

		}

		public EActivationStage Stage { get; set; }

		private void ShowView(EActivationStage stage)
		{
			Stage = stage;

			// Only the Error stage sets a message. Being offline takes priority over the manager's
			// Status.
			if(stage == EActivationStage.Error)
				if (!AppUtils.IsNetworkOnline)
				{
					_errorView.SetMessage("Network is not accessible, please check network access and try again.");
				}
				else
				{
					// A status with no case here leaves the error view's earlier message
					// unchanged.
					switch (_activationManager.Status)
				{
					case EActivationStatus.NotFound:
						_errorView.SetMessage("You entered invalid code, please enter valid code and try again.");
						break;
					case EActivationStatus.Revoked:
						_errorView.SetMessage("You entered revoked code, please enter valid code and try again.");
						break;

                    case EActivationStatus.NotAuthorized:
					case EActivationStatus.UnknownError:
						_errorView.SetMessage("Sorry, we ran into an error trying to configure your account on this computer.");
						break;
				}
				}

			cardLayoutPanel.ShowView(stage);
		}

		/// <summary>
		/// Returns the trimmed code, or string.Empty after a warning, and callers stop on empty.
		/// For example, " AB12 " returns "AB12", while " " warns, clears the box and returns empty.
		/// </summary>
		private string GetActivationCode()
		{
			string code = _activationView.ActivationCode;
			if (code == string.Empty)
			{
				MessageBox.Show("Empty activation code is not allowed. Please enter valid activation code and try again.", "Invalid activation code", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				_activationView.TextControl.Focus();
				return string.Empty;
			}

			code = code.Trim();
			if (code == string.Empty)
			{
				MessageBox.Show("Activation code contains only whitespace(s). Please enter valid activation code and try again.", "Invalid activation code", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				_activationView.TextControl.Text = string.Empty;
				_activationView.TextControl.Focus();
				return string.Empty;
			}

			return code;
		}

		private void TextControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Return)
				return;

			// Suppressing the key press keeps Enter out of the text box before it is handled as
			// Next.
			e.SuppressKeyPress = true;
			NextButton_Click(this, EventArgs.Empty);
		}


		private void ActivationManager_ProgressChanged(object sender, ActivationProgressEventArgs e)
		{
			// Checks the progress bar's thread. Invoke re-enters this handler on the UI thread,
			// which then takes the direct path.
			if (_cfgDownloadView.Progress.InvokeRequired)
			{
				Invoke((MethodInvoker)(() => ActivationManager_ProgressChanged(sender, e)));
				return;
			}
			_cfgDownloadView.Progress.Value = e.ProgressValue;
		}

		private void ActivationManager_ActivationCompleted(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke((MethodInvoker)(() => ActivationManager_ActivationCompleted(sender, e)));
				return;
			}

			// For the enum's zero value, success means IsActivated. Every other source checks
			// IsReactivated.
			bool success = _activationSource == default(EActivationSource) ? _activationManager.IsActivated() : _activationManager.IsReactivated();

			ShowView(success ? EActivationStage.Success : EActivationStage.Error);
		}
		private void TryAgainButton_Click(object sender, EventArgs e)
		{
			// Clears the rejected code so the entry view starts empty.
			_activationView.ActivationCode = string.Empty;
			ShowView(EActivationStage.EnterCode);
		}

		private void NextButton_Click(object sender, EventArgs e)
		{
			string code = GetActivationCode();
			if (code == string.Empty)
				return;

			if (AppUtils.IsNetworkOnline)
			{
				// The progress view is shown before Activate starts, so the first progress events
				// already have a visible bar.
				ShowView(EActivationStage.ConfigProgress);
				_activationManager.Activate(code);
			}
			else
			{
				// Offline skips Activate entirely, and ShowView then picks the network message.
				ShowView(EActivationStage.Error);
			}
		}

		private void VerificationForm_Shown(object sender, EventArgs e)
		{
			// Brings the window to the front when it is first shown.
			MainForm.SetForegroundWindow(Handle);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			cardLayoutPanel = new CardLayoutPanel();
			SuspendLayout();
			// 
			// cardLayoutPanel
			// 
			cardLayoutPanel.BackColor = Color.Transparent;
			cardLayoutPanel.Location = new Point(0, 145);
			cardLayoutPanel.Name = "cardLayoutPanel";
			cardLayoutPanel.Size = new Size(383, 150);
			cardLayoutPanel.TabIndex = 0;
			// 
			// VerificationForm
			// 
			AutoScaleMode = AutoScaleMode.None;
			BackgroundImage = Resource.backgorund1;
			BackgroundImageLayout = ImageLayout.None;
			ClientSize = new Size(383, 357);
			Controls.Add(cardLayoutPanel);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			Name = "VerificationForm";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "BrabeZa Verification Process";
			Shown += VerificationForm_Shown;
			ResumeLayout(false);
		}
	}
}
