// A column header from its name: "UnitsInStock" gives "Units In Stock".
function columnLabel(name) {
    return name.charAt(0).toUpperCase() + name.slice(1).replace(/([a-z])([A-Z])/g, '$1 $2');
}

// The Products grid columns in the order of the cells that the grid data actions return.
// changes: extra column options by column name.
function productsColumns(changes) {
    return ['ProductID', 'ProductName', 'SupplierID', 'CategoryID', 'QuantityPerUnit', 'UnitPrice',
        'UnitsInStock', 'UnitsOnOrder', 'ReorderLevel', 'Discontinued'].map(function (name) {
        return $.extend({
            name: name, label: columnLabel(name), width: { ProductName: 220, QuantityPerUnit: 130 }[name] || 80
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

// The numeric columns that the totals pages add up.
var productsSums = {
    UnitPrice: { summaryType: 'sum', formatter: 'number' }, UnitsInStock: { summaryType: 'sum' },
    UnitsOnOrder: { summaryType: 'sum' }, ReorderLevel: { summaryType: 'sum' }
};

// Products grouped by the extra last cell (the supplier's or the category's name), with a summary
// row per group when withTotals is set. The actions drop the group column from the sort, so the rows
// are sorted by the key column of the group (SupplierID or CategoryID) to keep each group together.
function productsGroupedGrid(selector, url, groupColumn, keyColumn, withTotals) {
    return productsGrid(selector, url, {
        sortname: keyColumn,
        colModel: productsColumns(withTotals ? productsSums : {}).concat([{ name: groupColumn, hidden: true }]),
        grouping: true, rowNum: 20, groupingView: { groupField: [groupColumn], groupColumnShow: [false], groupSummary: [!!withTotals] }
    });
}

// A grid of the master rows (suppliers or categories), each key opening its products from detailUrl
// (which ends in "supplierID=" or "categoryID="): in the detail grid below, or in a sub-grid.
function masterDetailGrid(selector, rows, keyName, nameName, detailUrl, detailSelector) {
    var options = {
        datatype: 'local', data: rows, colModel: [{ name: keyName, label: columnLabel(keyName), key: true, width: 80 }, { name: nameName, label: columnLabel(nameName), width: 300 }],
        height: 'auto', rowNum: 100
    };
    if (detailSelector) {
        productsGrid(detailSelector, null, { datatype: 'local' });
        options.onSelectRow = function (id) { reloadGrid(detailSelector, detailUrl + id); };
    } else {
        options.subGrid = true;
        options.width = 1100;
        options.subGridRowExpanded = function (subGridId, id) {
            $('#' + subGridId).html('<table id="' + subGridId + '_products"></table>');
            productsGrid('#' + subGridId + '_products', detailUrl + id, { pager: false, rowNum: 100 });
        };
    }
    return $(selector).jqGrid(options);
}
