// The Products grid columns in the order of the cells that the grid data actions return.
// changes: extra column options by column name.
function productsColumns(changes) {
    return ['ProductID', 'ProductName', 'SupplierID', 'CategoryID', 'QuantityPerUnit', 'UnitPrice',
        'UnitsInStock', 'UnitsOnOrder', 'ReorderLevel', 'Discontinued'].map(function (name) {
        return $.extend({
            name: name, label: name.replace(/([a-z])([A-Z])/g, '$1 $2'), width: { ProductName: 220, QuantityPerUnit: 130 }[name] || 80
        }, (changes || {})[name]);
    });
}

// A jqGrid of products from one of the grid data actions; options add to or replace the defaults.
function productsGrid(selector, url, options) {
    return $(selector).jqGrid($.extend({
        url: url, datatype: 'json', colModel: productsColumns(), pager: true, rowNum: 10,
        sortname: 'ProductID', sortorder: 'asc', viewrecords: true, height: 'auto'
    }, options));
}

// Loads the grid's first page from another url.
function reloadGrid(selector, url) {
    $(selector).jqGrid('setGridParam', { url: url, datatype: 'json', page: 1 }).trigger('reloadGrid');
}
