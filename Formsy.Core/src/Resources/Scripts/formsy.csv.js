// Formsy CSV extract: the logo element that the startup script styles.
function InsertLogoLink() {
    var logo = document.createElement('a');
    logo.id = 'formsyLogo';
    logo.className = 'formsylogo';
    logo.title = 'Formsy';
    (document.getElementById('FormsyCsv') || document.body).appendChild(logo);
}
