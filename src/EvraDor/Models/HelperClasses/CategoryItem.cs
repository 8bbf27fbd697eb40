/*
 * A named tree node; each item owns a list of child items.
 */
using System.Collections.Generic;

namespace EvraDor.Models.HelperClasses;

public class CategoryItem
{
    private readonly List<CategoryItem> _children = new();

    public string Name { get; set; }

    public IList<CategoryItem> Children => _children;
}
