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
