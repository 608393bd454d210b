// Formsy forms: the file upload's Clear button, and the required check on check boxes and lists.

// Empties the file input and returns false, so the button posts nothing.
function FormsyClearFileUpload(id) {
    document.getElementById(id).value = '';
    return false;
}

// Valid when the box, or at least one box of the list, in the validator's own field is checked.
function FormsyValidateChecked(source, args) {
    var boxes = source.parentNode.getElementsByTagName('input');
    args.IsValid = false;
    for (var i = 0; i < boxes.length; i++) {
        if (boxes[i].checked)
            args.IsValid = true;
    }
}

// Mono's validation script evaluates a validator only when its controltovalidate element exists,
// so each validator that uses FormsyValidateChecked is pointed at itself, with empty text validated.
document.addEventListener('DOMContentLoaded', function () {
    if (typeof Page_Validators == 'undefined')
        return;
    for (var i = 0; i < Page_Validators.length; i++) {
        if (Page_Validators[i].clientvalidationfunction == 'FormsyValidateChecked') {
            Page_Validators[i].controltovalidate = Page_Validators[i].id;
            Page_Validators[i].validateemptytext = 'true';
        }
    }
});
