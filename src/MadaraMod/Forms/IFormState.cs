namespace MadaraMod.Forms
{
    // Marks a state that belongs to a form: leaving the form ends it (FormController.EndFormStates).
    public interface IFormState { }
}
