/*
 * A dialog whose OK and Cancel buttons return matching dialog results; callers read the entered
 * name from its public text box.
 */
namespace MyVoiceConfTest
{
    using Lleap.EventHub.Handler.Services;
    using System.Windows.Forms;
    using Lleap.Ui.Base.Bases.Forms;

    public partial class ChangeAttendeeName : LleapBaseForm
    {
        public ChangeAttendeeName() : base(LleapEventHubHandler.LleapEventHubHandlerService.Instance(null))
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates these controls.
            GenericEventRegister(changeAttendeeNameFormOKButton,
                                      new Control[] { changeAttendeeNameFormCancelButton, changeAttendeeNameFormNewAttendeeNameTextBox });
        }
    }
}
