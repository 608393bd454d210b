// Formsy admin table: edit a cell in place, delete an entry. Each post goes to the page itself,
// with the fields that Admin.HandleAjax reads.
$(function () {
    function entryId(container) {
        return $(container).children('input[type=hidden]').val();
    }

    $('.editable').on('click', function (e) {
        if (!$(e.target).closest('.editpanel').length)
            $(this).children('.editpanel').show();
    });

    $('.editable .accept').on('click', function () {
        var cell = $(this).closest('.editable');
        var value = cell.find('textarea').val();
        var heading = cell.closest('.column').children('.heading').text();
        $.post(window.location.href, { Action: 'Update', EntryId: entryId(cell), FieldName: heading, Value: value }, function () {
            cell.children('.value').text(value);
            cell.children('.editpanel').hide();
        });
    });

    $('.editable .cancel').on('click', function () {
        $(this).closest('.editpanel').hide();
    });

    $('.delete').on('click', function () {
        var id = entryId($(this).closest('.editpanel'));
        $.post(window.location.href, { Action: 'Delete', EntryId: id }, function () {
            $('input[type=hidden]').filter(function () {
                return this.value === id && /^hiddenfieldid\d+_\d+$/.test(this.id);
            }).parent().remove();
        });
    });
});
