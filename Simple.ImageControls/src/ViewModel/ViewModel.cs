using System;
using System.Collections.Generic;
using System.Windows.Input;
using Simple.FileFunctions;
using Simple.ImageControls.FileModel;

namespace Simple.ImageControls.ViewModel
{
    /// <summary>
    /// Being static, all of this class's state (the URI base, the cache, the lock and bd) is shared
    /// by every caller in the application domain. Callers that change a returned object therefore
    /// change it for every other place that reads the same property.
    /// </summary>
    public static class ViewModel
    {
        /// <summary>
        /// Backing store for _uriBase. It starts as an empty string, which _uriBase treats as "not
        /// yet computed", so the base string is built on first use rather than at type
        /// initialization.
        /// </summary>
        private static String _uriBaseGet = "";

        private static string _uriBase
        {
            get
            {
                // This check and the assignment below run outside _lockObject. If two threads read
                // the property for the first time together, each may build and store the string,
                // and the later write simply replaces the earlier one. Because the concatenation
                // always adds the literal prefix and suffix, the stored value is never empty
                // afterwards, so the test succeeds only once in practice.
                if (String.IsNullOrEmpty(_uriBaseGet))
                {
                    // String concatenation treats a null operand as empty, so a null AssemblyName
                    // still produces a non-empty base, just without an assembly segment. The
                    // trailing "component/" slash is why every image path below starts directly
                    // with "Images/" and no leading slash.
                    _uriBaseGet = "pack://application:,,,/" +
                                  ApplicationInfo.AssemblyName + ";component/";
                }
                // Every later read returns the cached string without touching ApplicationInfo
                // again, so a change to the assembly name after the first read does not reach any
                // URI built afterwards.
                return _uriBaseGet;
            }
        }

        #region header

        private const String HelpFooterTitle = "Press F1 for more help.";

        /// <summary>
        /// First of the cached accessors. The getter returns the application menu entry for help,
        /// built once as an ApplicationMenuItemData with only a 32 pixel image assigned to
        /// SmallImage, and stored under the key "AppMenuHelp". The separate Help property uses the
        /// key "Help", so the two are distinct objects even though they share the tooltip text and
        /// ApplicationCommands.Help.
        /// </summary>
        public static ControlData AppMenuHelp
        {
            get
            {
                // The same _lockObject guards every getter, so the key check, construction and
                // store happen as one step. Without it, two threads could both see the key as
                // missing, each build an object, and hand out different instances for one
                // property. The lock statement releases the monitor even if a constructor below
                // throws.
                lock (_lockObject)
                {
                    // The key is the only link between this property and its cache slot. Another
                    // property using the same string would receive whichever object was built
                    // first, even an object of another type, so each key must stay distinct across
                    // the whole class.
                    const string keystring = "AppMenuHelp";
                    // Dictionary uses its default ordinal, case-sensitive comparison here, so
                    // "Help" and "help" would count as different keys. When the key is present,
                    // construction is skipped entirely and no new Uri objects are created.
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const String ttd = "Open the manual (PDF)";
                        // If a Uri constructor inside this initializer throws, nothing is stored,
                        // and the next read of the property tries to build the entry again.
                        var data = new ApplicationMenuItemData
                            {
                                Label = "Help",
                                SmallImage = new Uri(_uriBase + "Images/Help_32.png", UriKind.Absolute),
                                ToolTipDescription = ttd,
                                Command = ApplicationCommands.Help,
                                KeyTip = "H"
                            };
                        // The indexer setter is used rather than Add. Add would throw on an
                        // existing key, but this line is reached only when the key is absent, so
                        // both would behave the same here.
                        _dataCollection[keystring] = data; 
                    }
                    // Reads the stored object back from the dictionary instead of returning the
                    // local, so the path is the same whether the entry was just created or built
                    // by an earlier call.
                    return _dataCollection[keystring];
                }
            }
        }       

        /// <summary>
        /// Application menu print entry stored under "AppMenuPrint". Unlike AppMenuHelp, it also
        /// sets ToolTipTitle. PrintButton holds a separate ApplicationMenuItemData under the key
        /// "PrintButton" with the same texts and ApplicationCommands.Print, but with both a 16 and
        /// a 32 pixel image.
        /// </summary>
        public static ControlData AppMenuPrint
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "AppMenuPrint";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        // The description text is the same as in PrintButton. Because the two
                        // entries are separate objects, changing one text leaves the other
                        // unchanged.
                        const String ttd = "Print selected files or pages";

                        var data = new ApplicationMenuItemData
                            {
                                Label = "Print",
                                SmallImage = new Uri(_uriBase + "Images/Print_32.png", UriKind.Absolute),
                                ToolTipTitle = "Print Selected",
                                ToolTipDescription = ttd,
                                Command = ApplicationCommands.Print,
                                KeyTip = "P"
                            };

                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Application menu entry labelled "Restore Default Layout". No Command is set in its
        /// initializer, so whatever handles it must be attached to the returned object elsewhere.
        /// RestoreLayout is a different cached object that carries bd.RestoreLayoutCommand.
        /// </summary>
        public static ControlData AppMenuDefault
        {
            get
            {
                lock (_lockObject)
                {
                    // The key string is used exactly as written. It is only ever looked up through
                    // this property, so its spelling needs to be unique but does not need to match
                    // the property name.
                    const string keystring = "AppMenuDefaualt";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const String ttd = "Restore Default Layout";

                        // Label and tooltip description are the same text here, so the tooltip
                        // repeats the label. There is no ToolTipTitle.
                        var data = new ApplicationMenuItemData
                            {
                                Label = "Restore Default Layout",
                                SmallImage = new Uri(_uriBase + "Images/Default_32.png", UriKind.Absolute),
                                ToolTipDescription = ttd,
                                KeyTip = "D"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Application menu entry labelled "Activate/Transfer License", cached under
        /// "AppMenuActivate". Like AppMenuDefault, it is built without a Command, so only its
        /// label, image, tooltip and key tip "A" come from here.
        /// </summary>
        public static ControlData AppMenuActivate
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "AppMenuActivate";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const String ttd = "Activate/Transfer License";

                        var data = new ApplicationMenuItemData
                            {
                                Label = "Activate/Transfer License",
                                SmallImage = new Uri(_uriBase + "Images/Activate_32.png", UriKind.Absolute),
                                ToolTipDescription = ttd,
                                KeyTip = "A"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Application menu exit entry cached under "AppMenuExit". Its command is
        /// ApplicationCommands.Close, so executing it depends on whatever CommandBinding for Close
        /// is in scope where the control is placed. Its key tip is "X".
        /// </summary>
        public static ControlData AppMenuExit
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "AppMenuExit";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const String ttd = "Exit";

                        // The image path differs from the property name: it uses
                        // "Images/X_Red_32.png" under the same pack base as the other entries.
                        var data = new ApplicationMenuItemData
                            {
                                Label = "Exit",
                                SmallImage = new Uri(_uriBase + "Images/X_Red_32.png", UriKind.Absolute),
                                ToolTipDescription = ttd,
                                Command = ApplicationCommands.Close,
                                KeyTip = "X"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Ribbon-style help button cached under "Help". The key doubles as its label, and it
        /// carries both a 16 and a 32 pixel image. It shares ApplicationCommands.Help and the key
        /// tip "H" with AppMenuHelp but is a separate object.
        /// </summary>
        public static ControlData Help
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Help";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttd = "Open the manual (PDF)";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/Help_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Help_32.png", UriKind.Absolute),
                                ToolTipDescription = ttd,
                                KeyTip = "H",
                                Command = ApplicationCommands.Help
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        #endregion

        #region operations

        /// <summary>
        /// Group entry for clipboard controls, cached under "Clipboard". The key string itself is
        /// passed to the GroupData constructor. The object reuses the Paste images at both sizes
        /// and has the two-character key tip "ZC".
        /// </summary>
        public static ControlData Clipboard
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Clipboard";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                SmallImage = new Uri(_uriBase + "Images/Paste_16x16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Paste_32x32.png", UriKind.Absolute),
                                KeyTip = "ZC"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Paste button cached under "Paste", bound to ApplicationCommands.Paste, with only a small
        /// image. The "(Ctrl+V)" in the tooltip title is fixed text; the actual shortcut comes from
        /// WPF's own input gestures for ApplicationCommands.Paste, not from this string.
        /// </summary>
        public static ControlData Paste
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Paste";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Paste (Ctrl+V)";
                        const string ttd = "Paste files/pages from clipboard to current folder or document.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/Paste_16x16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = ApplicationCommands.Paste,
                                KeyTip = "V"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Cut button cached under "Cut", bound to ApplicationCommands.Cut with key tip "X". Like
        /// Paste, it has only a 16 pixel image, so a large layout would have no LargeImage to show
        /// for this entry.
        /// </summary>
        public static ControlData Cut
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Cut";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const String ttt = "Cut (Ctrl+X)";
                        const string ttd = "Move selected files/pages using Cut to Clipboard.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/Cut_16x16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = ApplicationCommands.Cut,
                                KeyTip = "X"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Plain copy button cached under "Copy", with ApplicationCommands.Copy and both image
        /// sizes. ClipCopy is a separate split-button entry with its own key, even though it also
        /// uses the label "Copy", the same images and the same command.
        /// </summary>
        public static ControlData Copy
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Copy";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const String ttt = "Copy (Ctrl+C)";
                        const string ttd = "Copy selected files/pages using Copy to Clipboard.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                LargeImage = new Uri(_uriBase + "Images/Copy_32x32.png", UriKind.Absolute),
                                SmallImage = new Uri(_uriBase + "Images/Copy_16x16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = ApplicationCommands.Copy,
                                KeyTip = "C"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Split-button form of copy, cached under "ClipCopy". The key differs from its label
        /// "Copy" so that it does not collide with the plain Copy entry. The main part runs
        /// ApplicationCommands.Copy, and the drop-down part gets its own tooltip and key tip below.
        /// </summary>
        public static ControlData ClipCopy
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "ClipCopy";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const String ttt = "Copy (Ctrl+C)";
                        const string ttd = "Copy selected files using Copy to Clipboard.";
                        // Text for the drop-down half only. It mentions regions and text, which
                        // matches the ClipCopyRegion and ClipCopyText menu entries built
                        // separately.
                        const String dropdownttd = "Copy selected files, region or text using Copy to Clipboard.";

                        var data = new SplitButtonData
                            {
                                Label = "Copy",
                                LargeImage = new Uri(_uriBase + "Images/Copy_32x32.png", UriKind.Absolute),
                                SmallImage = new Uri(_uriBase + "Images/Copy_16x16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = ApplicationCommands.Copy,
                                KeyTip = "C"
                            };

                        // These assignments dereference DropDownButtonData right after
                        // construction, so they depend on SplitButtonData having created that
                        // object itself. They run inside the lock and before the entry is stored,
                        // so no other reader can get the split button before its drop-down part is
                        // configured. The drop-down key tip "P" sits beside the main key tip "C".
                        data.DropDownButtonData.ToolTipTitle = ttt;
                        data.DropDownButtonData.ToolTipDescription = dropdownttd;
                        data.DropDownButtonData.KeyTip = "P";

                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item for copying files, cached under "Copy File" with the label "File(s)". The key
        /// is deliberately not the label: EMailFiles already uses "File(s)" as its key, and a
        /// shared key would hand one object to both properties. The command is read from bd when
        /// the entry is first built.
        /// </summary>
        public static ControlData ClipCopyFile
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Copy File";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new SplitMenuItemData
                            {
                                Label = "File(s)",
                                SmallImage = new Uri(_uriBase + "Images/CopyFile_16.png", UriKind.Absolute),
                                ToolTipTitle = "Copy File(s)",
                                ToolTipDescription = "Copy selected file(s) using Copy to Clipboard.",
                                Command = bd.CopyFilesCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item for copying pages, cached under "Copy Page" with the label "Page(s)". It
        /// reuses the CopyFile_16 image. The key stays distinct from EMailPages, whose key is
        /// "Page(s)". The command is bd.CopyPagesCommand, captured on the first read.
        /// </summary>
        public static ControlData ClipCopyPage
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Copy Page";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new SplitMenuItemData
                            {
                                Label = "Page(s)",
                                SmallImage = new Uri(_uriBase + "Images/CopyFile_16.png", UriKind.Absolute),
                                ToolTipTitle = "Copy Page(s)",
                                ToolTipDescription = "Copy selected page(s) using Copy to Clipboard.",
                                Command = bd.CopyPagesCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item for copying a selected region, cached under "Copy Region". Its command
        /// reference comes from bd.CopyRegionCommand at build time, so reassigning bd later does
        /// not change the command held by this cached entry.
        /// </summary>
        public static ControlData ClipCopyRegion
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Copy Region";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new SplitMenuItemData
                            {
                                Label = "Region",
                                SmallImage = new Uri(_uriBase + "Images/CopyRegion_16.png", UriKind.Absolute),
                                ToolTipTitle = "Copy Region",
                                ToolTipDescription = "Copy selected region using Copy to Clipboard.",
                                Command = bd.CopyRegionCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item for copying selected text, cached under "Copy Text". Its label "Text" matches
        /// SearchText's label, but the keys differ, so the two properties return unrelated objects.
        /// </summary>
        public static ControlData ClipCopyText
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Copy Text";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new SplitMenuItemData
                            {
                                Label = "Text",
                                SmallImage = new Uri(_uriBase + "Images/CopyText_16.png", UriKind.Absolute),
                                ToolTipTitle = "Copy Text",
                                ToolTipDescription = "Copy selected text using Copy to Clipboard.",
                                Command = bd.CopyTextCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Undo group entry. It is cached under "UndoGroup" but gets "Undo" as its GroupData
        /// constructor argument. The separate key is what keeps it apart from the Undo button,
        /// whose key is "Undo". It uses the capitalised Undo_16 and Undo_32 image names and the key
        /// tip "Z".
        /// </summary>
        public static ControlData Oops
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "UndoGroup";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData("Undo")
                            {
                                SmallImage = new Uri(_uriBase + "Images/Undo_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Undo_32.png", UriKind.Absolute),
                                KeyTip = "Z"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Undo button cached under "Undo", bound to ApplicationCommands.Undo with key tip "Z". Its
        /// image paths use the lowercase names "undo_16.png" and "undo_32.png", while the Oops
        /// group uses "Undo_16.png" and "Undo_32.png" for its images.
        /// </summary>
        public static ControlData Undo
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Undo";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Undo (Ctrl+Z)";
                        const string ttd = "Undo all changes to current file.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/undo_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/undo_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = ApplicationCommands.Undo,
                                KeyTip = "Z"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Redo button cached under "Redo", bound to ApplicationCommands.Redo. Its key tip is "D"
        /// rather than an "R"-based one, and its tooltip title carries no shortcut text, unlike
        /// Undo's.
        /// </summary>
        public static ControlData Redo
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Redo";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Redo";
                        const string ttd = "Redo changes after an Undo operation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/redo_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/redo_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = ApplicationCommands.Redo,
                                KeyTip = "D"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        #endregion

        #region Search
        
        /// <summary>
        /// Group entry for search controls, cached under "Search", with the key passed to the
        /// GroupData constructor and the Search_16 and Search_32 images. The Find button reuses
        /// Search_16.png as its small image.
        /// </summary>
        public static ControlData SearchGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Search";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                SmallImage = new Uri(_uriBase + "Images/Search_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Search_32.png", UriKind.Absolute),
                                KeyTip = "S"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Combo box for saved searches, cached under "Search Favorites" with a space.
        /// SearchFavoritesAdd is cached under "SearchFavorites" with no space, and because the
        /// comparison is ordinal these are two keys and two objects. The combo box gets no Label,
        /// only tooltip texts and key tip "X".
        /// </summary>
        public static ControlData SearchFavorites
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Search Favorites";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Saved shortcuts to commonly used searches.";

                        var data = new ComboBoxData
                            {
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "X"
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Toggle that widens matching to folder paths, cached under the short key "Folder". The
        /// key doubles as label and tooltip title. Other folder-related entries use longer keys
        /// ("Folder &amp; Favorites", "Folder Favorites"), so they do not collide with it.
        /// </summary>
        public static ControlData SearchFolder
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Folder";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Match on folder path as well as filename.";

                        var data = new ToggleButtonData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "O"
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Toggle for including subfolders, cached under "Subs". Like the other search toggles, it
        /// has a label but no image and no Command, so its checked state is the only thing it
        /// offers to whatever binds to it.
        /// </summary>
        public static ControlData SearchSubs
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Subs";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Search all subfolders of the current folder.";

                        var data = new ToggleButtonData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "S"
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Toggle for regular-expression matching, cached under "RegEx". It is built with the same
        /// shape as SearchSubs; only the key text, description and key tip "R" differ.
        /// </summary>
        public static ControlData SearchRegEx
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "RegEx";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Use regular expressions to do advanced pattern matching searches.";

                        var data = new ToggleButtonData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "R"
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Toggle for searching automatically when a folder is selected, cached under "Auto" with
        /// key tip "A". It carries no command of its own.
        /// </summary>
        public static ControlData SearchAuto
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Auto";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Automatically perform search on new folders when selected.";

                        var data = new ToggleButtonData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "A"
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Toggle for searching PDF text, cached under the key "Text". The annotation text button
        /// uses the key "AnnoText" while keeping the label "Text", which is what keeps the two
        /// entries separate in the shared dictionary.
        /// </summary>
        public static ControlData SearchText
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Text";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Search the text in PDF files and highlight matches.";

                        var data = new ToggleButtonData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "T"
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Search execute entry, cached under "Find". It is a ToggleButtonData with no label, only
        /// the Search_16 image, and ApplicationCommands.Find. The tooltip title comes from the key,
        /// so it reads "Find".
        /// </summary>
        public static ControlData Find
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Find";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Execute Search.";

                        var data = new ToggleButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/Search_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "Q",
                                Command = ApplicationCommands.Find
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Clear-search toggle, cached under "ClearSearch". It reuses the Undo_16 image, and its
        /// tooltip title is the key text itself, "ClearSearch". Its command is
        /// bd.ClearSearchCommand, read once at build time.
        /// </summary>
        public static ControlData ClearSearch
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "ClearSearch";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Clear the search results.";

                        var data = new ToggleButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/Undo_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "W",
                                Command = bd.ClearSearchCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Add-to-search-favorites toggle, cached under "SearchFavorites" with the tooltip title
        /// taken from that key. It uses the Add_16 image and bd.AddToSearchFavoritesCommand, and
        /// the key tip "Y" separates it from the combo box's "X".
        /// </summary>
        public static ControlData SearchFavoritesAdd
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "SearchFavorites";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Add current search to favorites.";

                        var data = new ToggleButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/Add_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "Y",
                                Command = bd.AddToSearchFavoritesCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Remove-from-search-favorites toggle, cached under "SearchFavoritesRemove" with key tip
        /// "J". It uses the Remove_16 image also used by RemoveFromFavorites, but carries
        /// bd.RemoveSearchFavoritesCommand instead of the folder-favorites command.
        /// </summary>
        public static ControlData SearchFavoritesRemove
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "SearchFavoritesRemove";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Remove the current item from the search favorites.";

                        var data = new ToggleButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/Remove_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "J",
                                Command = bd.RemoveSearchFavoritesCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Highlight menu item, cached under "Highlight Results". It is built the same way as
        /// SearchHighlightMenu, with the same description, images, key tip and
        /// bd.SearchHighlightCommand; only the key and the label differ. Because the keys differ,
        /// the two are independent objects, and setting a property on one does not affect the
        /// other.
        /// </summary>
        public static ControlData SearchHighlight
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Highlight Results";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Highlight all matching text search results in selected file(s).";

                        var data = new SplitMenuItemData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/PDF Highlight_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/PDF Highlight_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "H",
                                Command = bd.SearchHighlightCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Shorter-labelled twin of SearchHighlight, cached under "Highlight". Both run the same
        /// command, captured from bd when each entry is first built.
        /// </summary>
        public static ControlData SearchHighlightMenu
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Highlight";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Highlight all matching text search results in selected file(s).";

                        var data = new SplitMenuItemData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/PDF Highlight_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/PDF Highlight_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "H",
                                Command = bd.SearchHighlightCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Redact menu item, cached under "Redact". It reuses the PDF Highlight images, whose file
        /// names contain a space that Uri escapes as %20 in the resulting absolute URI. Its command
        /// is bd.SearchRedactCommand and its key tip "I" follows the "H" of the highlight items.
        /// </summary>
        public static ControlData SearchRedactMenu
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Redact";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Draw a black box (redaction) over matching text search results in selected file(s).";

                        var data = new SplitMenuItemData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/PDF Highlight_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/PDF Highlight_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "I",
                                Command = bd.SearchRedactCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        #endregion

        #region select mode

        /// <summary>
        /// Group entry for selection mode, cached under "Mode". Unlike most groups, it sets Label
        /// explicitly as well as passing the key to the constructor, and it has only a large image.
        /// </summary>
        public static ControlData ModeGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Mode";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                LargeImage = new Uri(_uriBase + "Images/EditMode_32.png", UriKind.Absolute),
                                Label = keystring,
                                KeyTip = "M"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Toggle for selecting odd-numbered items, cached under "Select Odd". It has an image but
        /// no Label and no Command, so it shows as an icon whose tooltip title is the key text.
        /// </summary>
        public static ControlData SelectOdd
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Select Odd";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Select odd numbered pages or files (1, 3, 5, etc.).";

                        var data = new ToggleButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/SelectOdd_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "O"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Toggle for selecting even-numbered items, cached under "Select Even", built the same way
        /// as SelectOdd with key tip "E".
        /// </summary>
        public static ControlData SelectEven
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Select Even";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Select even numbered pages or files (2, 4, 6, etc.).";

                        var data = new ToggleButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/SelectEven_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "E"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Toggle for selecting everything, cached under "Select All" with key tip "A". It has no
        /// command; any selection work has to respond to its state elsewhere.
        /// </summary>
        public static ControlData SelectAll
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Select All";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Select all pages or files.";

                        var data = new ToggleButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/SelectAll_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "A"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Toggle that scopes operations to whole files, cached under "Files". The key is the
        /// plural word with no parentheses, distinct from "File(s)" used by EMailFiles.
        /// </summary>
        public static ControlData QCFiles
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Files";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Operations will be performed on every page in all selected files.";

                        var data = new ToggleButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/EditFile_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "F"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Toggle that scopes operations to selected pages, cached under "Pages". It is distinct
        /// from the "Page(s)" key of EMailPages and the "Page" key of PageNumber, since the
        /// dictionary compares whole strings exactly.
        /// </summary>
        public static ControlData QCPages
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Pages";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Operations will be performed on selected pages in current file.";

                        var data = new ToggleButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/EditPage_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "P"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        #endregion

        #region Scanner

        /// <summary>
        /// Group entry for scanning, cached under "Scanning", with both image sizes and an explicit
        /// Label equal to the key.
        /// </summary>
        public static ControlData ScanningGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Scanning";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                SmallImage = new Uri(_uriBase + "Images/Scan_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Scan_32.png", UriKind.Absolute),
                                Label = keystring,
                                KeyTip = "S"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Scan button cached under "Scan New" with key tip "S". Its command is bd.ScanNewCommand,
        /// the same command that Scan and ScanMultiPage read from bd, so all three controls trigger
        /// the same action.
        /// </summary>
        public static ControlData ScanNew
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Scan New";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Scan New (Ctrl+N)";
                        const string ttd = "Scan a new document.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/ScanNew_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/ScanNew_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "S",
                                Command = bd.ScanNewCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Rescan button cached under "Rescan", using the ReScan_16 and ReScan_32 images, key tip
        /// "E" and bd.RescanCommand.
        /// </summary>
        public static ControlData Rescan
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Rescan";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Rescan (Ctrl+E)";
                        const string ttd = "Replace the current page with a new scanned image.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/ReScan_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/ReScan_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "E",
                                Command = bd.RescanCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Split-button form of scanning, cached under "Scan" but labelled "Scan New". The label
        /// matches ScanNew's key, yet lookups go by key only, so the two never clash. It has a
        /// large image only, and its main key tip is "N" where ScanNew uses "S".
        /// </summary>
        public static ControlData Scan
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Scan";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Scan New (Ctrl+N)";
                        const string ttd = "Scan a new document.";
                        const string dropdownttd = "Scan a new document options.";

                        var data = new SplitButtonData
                            {
                                Label = "Scan New",
                                LargeImage = new Uri(_uriBase + "Images/ScanNew_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "N",
                                Command = bd.ScanNewCommand
                            };

                        // Configures the drop-down half after construction, which again relies on
                        // SplitButtonData providing a non-null DropDownButtonData. Its key tip "O"
                        // sits alongside the main "N".
                        data.DropDownButtonData.ToolTipTitle = ttt;
                        data.DropDownButtonData.ToolTipDescription = dropdownttd;
                        data.DropDownButtonData.KeyTip = "O";

                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item for choosing a scanner, cached under "Select Scanner". The key serves as both
        /// label and tooltip title, and no tooltip description is set.
        /// </summary>
        public static ControlData ScanSelectScanner
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Select Scanner";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/ScanSelectScanner_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.ScanSelectCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item for scanning into one multi-page file, cached under "Scan to Multi-Page File".
        /// It runs bd.ScanNewCommand, the same command as ScanNew and the main part of Scan, so it
        /// differs from them only in how it is shown.
        /// </summary>
        public static ControlData ScanMultiPage
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Scan to Multi-Page File";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/ScanMultiPage_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.ScanNewCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item for inserting scanned pages, cached under "Insert Scanned Pages", with
        /// bd.ScanInsertCommand and no key tip set.
        /// </summary>
        public static ControlData ScanInsertPages
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Insert Scanned Pages";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/ScanInsertPages_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.ScanInsertCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        #endregion

        #region clean up

        /// <summary>
        /// Group entry for image clean-up, cached under "Image Clean-Up", with only the
        /// Despeckle_32 image as its large image.
        /// </summary>
        public static ControlData CleanUpGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Image Clean-Up";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                LargeImage = new Uri(_uriBase + "Images/Despeckle_32.png", UriKind.Absolute),
                                KeyTip = "C"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Rotate-right button cached under "Rotate Right", with key tip "R" and
        /// bd.RotateRightCommand. The "(Ctrl+R)" in the title is fixed text.
        /// </summary>
        public static ControlData RotateRight
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Rotate Right";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Rotate Right (Ctrl+R)";
                        const string ttd = "Rotates the selected images 90 degrees clockwise.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/RotateRight_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/RotateRight_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "R",
                                Command = bd.RotateRightCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Rotate-by-180 button cached under "Rotate 180". Its tooltip title repeats the key
        /// exactly, and its key tip is "U".
        /// </summary>
        public static ControlData Rotate180
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Rotate 180";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Rotate 180";
                        const string ttd = "Flips the selected images 180 degrees.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/Rotate180_16.png", UriKind.Absolute), 
                                LargeImage = new Uri(_uriBase + "Images/Rotate180_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "U",
                                Command = bd.Rotate180Command
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Rotate-left button cached under "Rotate Left", with bd.RotateLeftCommand. Here Command
        /// is assigned before KeyTip, which makes no difference because object initializers just
        /// set properties in order.
        /// </summary>
        public static ControlData RotateLeft
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Rotate Left";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Rotate Left (Ctrl+L)";
                        const string ttd = "Rotates the selected images 90 degrees counter-clockwise.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/RotateLeft_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/RotateLeft_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = bd.RotateLeftCommand,
                                KeyTip = "L"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Deskew button cached under "Deskew". Both SmallImage and LargeImage point to the same
        /// "Images/Deskew.png", so the same bitmap serves both sizes.
        /// </summary>
        public static ControlData Deskew
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Deskew";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Deskew (Ctrl+K)";
                        const string ttd = "Straightens the page automatically, fixing pages that were crooked when scanned.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/Deskew.png", UriKind.Absolute), 
                                LargeImage = new Uri(_uriBase + "Images/Deskew.png", UriKind.Absolute), 
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "K",
                                Command = bd.DeskewCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Hole-punch removal button, cached under the key "Hole Punch" while its tooltip title
        /// reads "Remove Hole Punches". The key is also its label. Its command is
        /// bd.HolePunchRemoveCommand.
        /// </summary>
        public static ControlData HolePunchRemove
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Hole Punch";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Remove Hole Punches";
                        const string ttd = "Remove black circles from top or side of page caused by hole punches.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/HolePunchRemoval_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/HolePunchRemoval_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "H",
                                Command = bd.HolePunchRemoveCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Despeckle button cached under "Despeckle", with key tip "P" and bd.DespeckleCommand. The
        /// Despeckle_32 image here is also the large image of the CleanUpGroup entry.
        /// </summary>
        public static ControlData Despeckle
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Despeckle";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Despeckle (Ctrl+P)";
                        const string ttd = "Removes shaded backrounds, stray pixels and other noise.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/Despeckle_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Despeckle_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "P",
                                Command = bd.DespeckleCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Border removal button, cached under "Remove Border" and using the BlackBorder images and
        /// bd.BlackBorderCommand.
        /// </summary>
        public static ControlData BlackBorder
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Remove Border";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Removes black borders around the edges of scanned pages.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/BlackBorder_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/BlackBorder_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "B",
                                Command = bd.BlackBorderCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Invert button cached under "Invert". Its tooltip title "Invert Colors" differs from its
        /// label, and its command is bd.InvertCommand.
        /// </summary>
        public static ControlData Invert
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Invert";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Invert Colors";
                        const string ttd = "Swap black and white colors in image to correct negative images.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/Invert_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Invert_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "I",
                                Command = bd.InvertCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        #endregion

        #region file edit
        
        /// <summary>
        /// Delete button cached under "Delete", bound to ApplicationCommands.Delete. The four
        /// entries that follow keep separate keys with the "Delete " prefix, so each gets its own
        /// object.
        /// </summary>
        public static ControlData Delete
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Delete";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Delete (DEL)";
                        const string ttd = "Deletes the selected files or pages.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/DeleteBlack_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/DeleteBlack_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = ApplicationCommands.Delete,
                                KeyTip = "D"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Files variant of the delete entries, cached under "Delete Files". Its command is read
        /// from bd on first build.
        /// </summary>
        public static ControlData DeleteFiles
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Delete Files";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Deletes the selected files.";

                        // These four delete entries are SplitButtonData although no
                        // DropDownButtonData fields are set. They share one icon and differ only
                        // by command, label and key tip (F, P, N, A).
                        var data = new SplitButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/DeleteBlack_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/DeleteBlack_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = bd.DeleteFilesCommand,
                                KeyTip = "F"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Pages variant of the delete entries, cached under "Delete Pages", with
        /// bd.DeletePagesCommand.
        /// </summary>
        public static ControlData DeletePages
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Delete Pages";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Deletes the selected pages.";

                        var data = new SplitButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/DeleteBlack_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/DeleteBlack_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = bd.DeletePagesCommand,
                                KeyTip = "P"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Annotation variant of the delete entries, cached under "Delete Annotations", with
        /// bd.DeleteAnnotationCommand (singular in the member name).
        /// </summary>
        public static ControlData DeleteAnnotations
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Delete Annotations";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Deletes the selected annotations.";

                        var data = new SplitButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/DeleteBlack_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/DeleteBlack_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = bd.DeleteAnnotationCommand,
                                KeyTip = "N"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// All-annotations variant of the delete entries, cached under "Delete All Annotations",
        /// with bd.DeleteAllAnnotationsCommand.
        /// </summary>
        public static ControlData DeleteAllAnnotations
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Delete All Annotations";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Deletes all annotations on the page.";

                        var data = new SplitButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/DeleteBlack_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/DeleteBlack_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = bd.DeleteAllAnnotationsCommand,
                                KeyTip = "A"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Crop button cached under "Crop", with key tip "C" and bd.CropCommand.
        /// </summary>
        public static ControlData Crop
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Crop";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Reduce the image to the selected area, discarding anything outside the selection.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/Crop_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Crop_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "C",
                                Command = bd.CropCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Merge button cached under "Merge". SmallImage and LargeImage both use Merge_32.png, so
        /// the small slot receives the 32 pixel file.
        /// </summary>
        public static ControlData Merge
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Merge";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Appends all pages from the selected files to the first selected file.";

                        var data = new ButtonData
                        {
                            Label = keystring,
                            SmallImage = new Uri(_uriBase + "Images/Merge_32.png", UriKind.Absolute),
                            LargeImage = new Uri(_uriBase + "Images/Merge_32.png", UriKind.Absolute),
                            ToolTipTitle = ttt,
                            ToolTipDescription = ttd,
                            KeyTip = "M",
                            Command = bd.MergeCommand
                        };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Barcode button cached under "Barcode", with key tip "B" and bd.BarcodeCommand.
        /// </summary>
        public static ControlData Barcode
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Barcode";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Reads barcodes in selected files and renames them using the barcode value.";

                        var data = new ButtonData
                        {
                            Label = keystring,
                            SmallImage = new Uri(_uriBase + "Images/Barcode_16.png", UriKind.Absolute),
                            LargeImage = new Uri(_uriBase + "Images/Barcode_32.png", UriKind.Absolute),
                            ToolTipTitle = ttt,
                            ToolTipDescription = ttd,
                            KeyTip = "B",
                            Command = bd.BarcodeCommand
                        };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Export button cached under "Export". Its image files follow the "_16x16" and "_32x32"
        /// naming used by the clipboard icons rather than the "_16"/"_32" form.
        /// </summary>
        public static ControlData Export
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Export";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Export selected pages/files to a new PDF or TIFF file.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/ExportToPDF_16x16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/ExportToPDF_32x32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "X",
                                Command = bd.ExportCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// OCR button cached under "OCR". It uses the Text_16 and Text_32 images, the same files
        /// AnnotationText uses, and bd.OCRCommand.
        /// </summary>
        public static ControlData OCR
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "OCR";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Convert selected pages/files to text using Optical Character Recognition.";

                        var data = new ButtonData
                        {
                            Label = keystring,
                            SmallImage = new Uri(_uriBase + "Images/Text_16.png", UriKind.Absolute),
                            LargeImage = new Uri(_uriBase + "Images/Text_32.png", UriKind.Absolute),
                            ToolTipTitle = ttt,
                            ToolTipDescription = ttd,
                            KeyTip = "O",
                            Command = bd.OCRCommand
                        };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Split-PDF split button cached under "Split". Its main part is built without a Command,
        /// so only the menu items SplitPDFSinglePages, SplitPDF100PagesMax and SplitPDFCustom carry
        /// split commands. Its small image is the 100-pages-max icon, while its large image is
        /// PDF_Split_32.png.
        /// </summary>
        public static ControlData SplitPDF
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Split";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Split PDF file.";
                        const string dropdownttd = "Split PDF file using page presets.";

                        var data = new SplitButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/SplitPDF100PagesMax_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/PDF_Split_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "S",
                            };

                        // Drop-down half of the split button, using the same title as the main
                        // part, the preset description and key tip "P" next to the main "S".
                        data.DropDownButtonData.ToolTipTitle = ttt;
                        data.DropDownButtonData.ToolTipDescription = dropdownttd;
                        data.DropDownButtonData.KeyTip = "P";

                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item cached under "_Single Pages", with that same string used as label and tooltip
        /// title. If a WPF access-text element renders the label, the underscore marks the
        /// following letter as its access key and is not drawn.
        /// </summary>
        public static ControlData SplitPDFSinglePages
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "_Single Pages";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/SplitPDFSinglePages_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.SplitSingleCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item cached under "_100 Pages Max", with bd.Split100Command. The leading underscore
        /// would, under access-text rendering, make "1" the access key.
        /// </summary>
        public static ControlData SplitPDF100PagesMax
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "_100 Pages Max";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/SplitPDF100PagesMax_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.Split100Command
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item cached under "C_ustom". Under access-text rendering, the underscore sits
        /// before "u", so "u" would be the access key and the text would show as "Custom".
        /// </summary>
        public static ControlData SplitPDFCustom
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "C_ustom";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/SplitPDFCustom_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.SplitCustomCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Convert split button cached under "Convert". Unlike SplitPDF, its main part carries a
        /// command, bd.ConvertCommand. The format-specific commands live on the ConvertPDF,
        /// ConvertPDFText, FixPDF, ConvertTIFF, ConvertTIFFText and ConvertText menu items.
        /// </summary>
        public static ControlData Convert
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Convert";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Convert files to specified format, replacing the original.";
                        const string dropdownttd = "Convert files to specified format using common page type presets.";

                        var data = new SplitButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/Convert_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Convert_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "C",
                                Command = bd.ConvertCommand
                            };

                        // Drop-down half of Convert, with the preset description and key tip "R"
                        // next to the main "C".
                        data.DropDownButtonData.ToolTipTitle = ttt;
                        data.DropDownButtonData.ToolTipDescription = dropdownttd;
                        data.DropDownButtonData.KeyTip = "R";

                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item cached under the short key "PDF". The longer keys "Searchable PDF", "Fix PDF"
        /// and "PDF Line" are different strings, so none of them reach this slot.
        /// </summary>
        public static ControlData ConvertPDF
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "PDF";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/ConvertPDF_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.ConvertPDFCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item cached under "Searchable PDF", with bd.ConvertPDFTextCommand.
        /// </summary>
        public static ControlData ConvertPDFText
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Searchable PDF";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/ConvertPDFText_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.ConvertPDFTextCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item cached under "Fix PDF", with bd.FixPDFCommand. It sits among the convert items
        /// but has its own command.
        /// </summary>
        public static ControlData FixPDF
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Fix PDF";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/FixPDF_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.FixPDFCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item cached under "TIFF", with bd.ConvertTIFFCommand and no key tip.
        /// </summary>
        public static ControlData ConvertTIFF
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "TIFF";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/ConvertTIFF_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.ConvertTIFFCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item cached under "TIFF with Text", with bd.ConvertTIFFTextCommand.
        /// </summary>
        public static ControlData ConvertTIFFText
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "TIFF with Text";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/ConvertTIFFText_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.ConvertTIFFTextCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Menu item cached under "Text (Keep Original)". The parentheses make this key distinct
        /// from the plain "Text" key of SearchText. Its command is bd.ConvertTextCommand.
        /// </summary>
        public static ControlData ConvertText
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Text (Keep Original)";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/ConvertText_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.ConvertTextCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Group entry for sending, cached under "Send", with the EMail images that the EMail split
        /// button also uses.
        /// </summary>
        public static ControlData SendGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Send";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                SmallImage = new Uri(_uriBase + "Images/EMail_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/EMail_32.png", UriKind.Absolute),
                                KeyTip = "S"
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Email split button cached under "EMail". Its main part runs bd.EMailCommand, the same
        /// command that EMailFiles carries, while EMailPages carries bd.EMailPagesCommand.
        /// </summary>
        public static ControlData EMail 
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "EMail";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Creates a new email message and attaches selected files to it. MAPI-compatible email client required.";
                        const string dropdownttd = "Creates a new email message and attaches selected files or pages to it";

                        var data = new SplitButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/EMail_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/EMail_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "M",
                                Command = bd.EMailCommand
                            };

                        // Drop-down half of EMail, with the files-or-pages description and key tip
                        // "L" next to the main "M".
                        data.DropDownButtonData.ToolTipTitle = ttt;
                        data.DropDownButtonData.ToolTipDescription = dropdownttd;
                        data.DropDownButtonData.KeyTip = "L";

                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Email files menu item. It is cached under "File(s)", which is why ClipCopyFile uses
        /// "Copy File" as its key instead of its "File(s)" label.
        /// </summary>
        public static ControlData EMailFiles
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "File(s)";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/EMailFiles_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.EMailCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Email pages menu item, cached under "Page(s)", with bd.EMailPagesCommand. ClipCopyPage
        /// shows the same label but keeps the key "Copy Page".
        /// </summary>
        public static ControlData EMailPages
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Page(s)";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/EMailPages_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.EMailPagesCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Print entry cached under "PrintButton". Despite the name, it is an
        /// ApplicationMenuItemData like AppMenuPrint, but it carries both Print_16 and Print_32
        /// images where AppMenuPrint has only a 32 pixel small image.
        /// </summary>
        public static ControlData PrintButton 
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "PrintButton";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Print Selected";
                        const string ttd = "Print selected files or pages";

                        var data = new ApplicationMenuItemData
                            {
                                Label = "Print",
                                SmallImage = new Uri(_uriBase + "Images/Print_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Print_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = ApplicationCommands.Print,
                                KeyTip = "P"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }


        #endregion

        #region Browser

        /// <summary>
        /// Group entry for selecting by property, cached under "Property Select", with the
        /// FindBlank_32 image also used by DetectBlank.
        /// </summary>
        public static ControlData PropertyGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Property Select";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                LargeImage = new Uri(_uriBase + "Images/FindBlank_32.png", UriKind.Absolute),
                                KeyTip = "P"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Clear-selection button cached under "Clear Selection". It uses Delete_16x16 and
        /// Delete_32x32, which are different files from the DeleteBlack images of the delete
        /// entries. Its command is bd.ClearSelectionCommand.
        /// </summary>
        public static ControlData ClearSelection
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Clear Selection";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Uncheck all auto-selection options and deselect all files and pages.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/Delete_16x16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Delete_32x32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "T",
                                Command = bd.ClearSelectionCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Selection toggle cached under "Same Resolution", with no image and no command. It pairs
        /// with SelectDiffResolution: key tips "S" and "D".
        /// </summary>
        public static ControlData SelectSameResolution
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Same Resolution";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Select files/pages with the same resolution (DPI) as the current image.";

                        var data = new ToggleButtonData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "S"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Selection toggle cached under "Different Resolution", with key tip "D" and no command.
        /// </summary>
        public static ControlData SelectDiffResolution
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Different Resolution";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Select files/pages with a different resolution (DPI) from the current image.";

                        var data = new ToggleButtonData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "D"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Selection toggle cached under "Same Color", with key tip "L" and no command.
        /// </summary>
        public static ControlData SelectSameColor
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Same Color";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Select files/pages with the same color setting (Bits Per Pixel) as the current image.";

                        var data = new ToggleButtonData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "L"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Selection toggle cached under "Different Color", with key tip "K" and no command.
        /// </summary>
        public static ControlData SelectDiffColor
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Different Color";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Select files/pages with a different color setting (Bits Per Pixel) from the current image.";

                        var data = new ToggleButtonData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "K"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Group entry for image properties, cached under "Image Properties", with the
        /// ColorToGray_32 image also used by ConvertToBW.
        /// </summary>
        public static ControlData PropertyViewGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Image Properties";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                LargeImage = new Uri(_uriBase + "Images/ColorToGray_32.png", UriKind.Absolute),
                                KeyTip = "S"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Text box entry cached under "X DPI". It holds only label, tooltip and key tip "X"; the
        /// box's contents are not set here.
        /// </summary>
        public static ControlData PageResolutionX
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "X DPI";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Horizonal resolution of the current page in dots per inch.";

                        var data = new TextBoxData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "X"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Text box entry cached under "Y DPI", with key tip "Y", matching the X entry's shape.
        /// </summary>
        public static ControlData PageResolutionY
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Y DPI";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Vertical resolution of the current page in dots per inch.";

                        var data = new TextBoxData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "Y"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Text box entry cached under "Width (px)". The parenthesised unit keeps this key apart
        /// from "Width (in)" used by PageWidth.
        /// </summary>
        public static ControlData PixelWidth
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Width (px)";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Width of the image in pixels.";

                        var data = new TextBoxData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "W"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Text box entry cached under "Height (px)", with key tip "H", distinct from "Height
        /// (in)".
        /// </summary>
        public static ControlData PixelHeight
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Height (px)";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Height of the image in pixels.";

                        var data = new TextBoxData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "H"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Text box entry cached under "Width (in)", with key tip "I".
        /// </summary>
        public static ControlData PageWidth
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Width (in)";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Width of the image in inches.";

                        var data = new TextBoxData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "I"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Text box entry cached under "Height (in)", with key tip "U".
        /// </summary>
        public static ControlData PageHeight
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Height (in)";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Height of the image in inches.";

                        var data = new TextBoxData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "U"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Text box entry cached under "Color Depth", with key tip "D".
        /// </summary>
        public static ControlData ColorBitsPerPixel
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Color Depth";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Image color depth (bits per pixel)";

                        var data = new TextBoxData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "D"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Text box entry cached under "Compression", with key tip "N".
        /// </summary>
        public static ControlData Compression
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Compression";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Image compression type.";

                        var data = new TextBoxData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "N"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Blank-page detection button cached under "Blank Pages". Both its small and large image
        /// point to FindBlank_32.png, and its command is bd.DetectBlankCommand.
        /// </summary>
        public static ControlData DetectBlank
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Blank Pages";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Automatically detect blank pages in current file or folder.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/FindBlank_32.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/FindBlank_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "B",
                                Command = bd.DetectBlankCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Annotated-page detection button cached under "Pages With Annotations", reusing the PDF
        /// Highlight images with bd.DetectAnnoCommand.
        /// </summary>
        public static ControlData DetectAnno
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Pages With Annotations";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Automatically detect pages that have annotations, highlights and other mark-ups.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/PDF Highlight_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/PDF Highlight_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "A",
                                Command = bd.DetectAnnoCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Group entry for resampling, cached under "Resample", with Resample_16 and Resample_32
        /// images. The button below uses the longer key "Resample DPI".
        /// </summary>
        public static ControlData ResampleGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Resample";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                SmallImage = new Uri(_uriBase + "Images/Resample_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Resample_32.png", UriKind.Absolute),
                                KeyTip = "R"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Black-and-white conversion button cached under "Convert to B&amp;W". Both image slots
        /// use ColorToGray_32.png, and its command is bd.ConvertBWCommand.
        /// </summary>
        public static ControlData ConvertToBW
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Convert to B&W";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Convert the selected files/pages to Black & White images (binarize).";

                        // The key contains "&", which is a plain character in a C# string. In XAML
                        // it would need escaping as &amp; if typed there instead.
                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/ColorToGray_32.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/ColorToGray_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "G",
                                Command = bd.ConvertBWCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Resample split button cached under "Resample DPI". Both image slots use Resample_32.png.
        /// Its main part runs bd.ResampleDPICommand, while the fixed presets are the Resample300
        /// and Resample200 menu items.
        /// </summary>
        public static ControlData ResampleDPI
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Resample DPI";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Resample selected files/pages using current X and Y resolution (DPI) setting.";
                        const String dropdownttd = "Resample using common resolution presets.";

                        var data = new SplitButtonData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/Resample_32.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Resample_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "R",
                                Command = bd.ResampleDPICommand
                            };

                        // Drop-down half of the resample button, with the preset description and
                        // key tip "P" next to the main "R".
                        data.DropDownButtonData.ToolTipTitle = ttt;
                        data.DropDownButtonData.ToolTipDescription = dropdownttd;
                        data.DropDownButtonData.KeyTip = "P";

                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Preset menu item cached under "Resample to 300dpi", with bd.Resample300Command.
        /// </summary>
        public static ControlData Resample300
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Resample to 300dpi";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/Resample300_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.Resample300Command
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Preset menu item cached under "Resample to 200dpi", with bd.Resample200Command.
        /// </summary>
        public static ControlData Resample200
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Resample to 200dpi";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;

                        var data = new SplitMenuItemData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/Resample200_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                Command = bd.Resample200Command
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Group entry for folder controls, cached under "Folder &amp; Favorites". The ampersand is
        /// an ordinary character in this C# key.
        /// </summary>
        public static ControlData FolderGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Folder & Favorites";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                LargeImage = new Uri(_uriBase + "Images/Folder_32.png", UriKind.Absolute),
                                KeyTip = "D"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Slider entry cached under "Folder Thumbnail Size". KeyTip is set explicitly to an empty
        /// string rather than left unset, and the key doubles as label and tooltip title.
        /// </summary>
        public static ControlData FolderThumbSize
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Folder Thumbnail Size";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Slide to adjust size of folder thumbnails.";

                        var data = new SliderData
                            {
                                Label = ttt,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = ""
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Refresh button cached under "Refresh", with bd.RefreshCommand and key tip "H".
        /// </summary>
        public static ControlData Refresh
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Refresh";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Reload folder images and subfolders.";

                        var data = new ButtonData
                            {
                                Label = ttt,
                                LargeImage = new Uri(_uriBase + "Images/Refresh_32.png", UriKind.Absolute),
                                SmallImage = new Uri(_uriBase + "Images/Refresh_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "H",
                                Command = bd.RefreshCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Combo box for saved folders, cached under "Folder Favorites". It is shaped like the
        /// SearchFavorites combo box, with no label and key tip "X", but it is a separate object
        /// under a separate key.
        /// </summary>
        public static ControlData FolderFavorites
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Folder Favorites";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Saved shortcuts to commonly used folders.";

                        var data = new ComboBoxData
                            {
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "X"
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }

        }

        /// <summary>
        /// Add-folder-favorite button cached under "Add To Favorites". It is an icon-only
        /// ButtonData with the Add_16 image and bd.AddToFavoritesCommand, unlike the search
        /// version, which is a toggle.
        /// </summary>
        public static ControlData AddToFavorites
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Add To Favorites";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Add current folder to favorites.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/Add_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "V",
                                Command = bd.AddToFavoritesCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Remove-folder-favorite button cached under "Remove From Favorites", with the Remove_16
        /// image and bd.RemoveFavoritesCommand.
        /// </summary>
        public static ControlData RemoveFromFavorites
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Remove From Favorites";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Remove current folder from favorites.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/Remove_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "D",
                                Command = bd.RemoveFavoritesCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Back navigation button cached under "BrowseBack", using WPF's
        /// NavigationCommands.BrowseBack rather than a bd command. It runs wherever a binding for
        /// that routed command handles it.
        /// </summary>
        public static ControlData BrowseBack
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "BrowseBack";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Go back to the previous folder in your history.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/Back_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "B",
                                Command = NavigationCommands.BrowseBack
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Forward navigation button cached under "BrowseForward", using
        /// NavigationCommands.BrowseForward with key tip "U".
        /// </summary>
        public static ControlData BrowseForward
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "BrowseForward";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Go forward to the next folder in your history.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/Forward_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "U",
                                Command = NavigationCommands.BrowseForward
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Group entry for document controls, cached under "Document", with New_16 and New_32
        /// images.
        /// </summary>
        public static ControlData DocumentGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Document";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                SmallImage = new Uri(_uriBase + "Images/New_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/New_32.png", UriKind.Absolute),
                                KeyTip = "D"
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Previous-page button cached under "Previous Page". The page and zoom buttons use numeric
        /// key tips in order: first page 1, previous 2, next 3, last 4, zoom in 5, zoom out 6, fit
        /// 7, width 8, full 9.
        /// </summary>
        public static ControlData PageBack
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Previous Page";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Display Previous Page";
                        const string ttd = "Move back to the previous page in the current document.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/PageBack_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "2",
                                Command = bd.PageBackCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Next-page button cached under "Next Page", key tip "3", with bd.PageNextCommand.
        /// </summary>
        public static ControlData PageNext
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Next Page";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Display Next Page";
                        const string ttd = "Move forward to the next page in the current document.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/PageNext_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "3",
                                Command = bd.PageNextCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// First-page button cached under "First Page", key tip "1", with bd.PageFirstCommand.
        /// </summary>
        public static ControlData PageFirst
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "First Page";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Display First Page";
                        const string ttd = "Move to the first page in the current document.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/PageFirst_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "1",
                                Command = bd.PageFirstCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Last-page button cached under "Last Page", key tip "4", with bd.PageLastCommand.
        /// </summary>
        public static ControlData PageLast
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Last Page";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Display Last Page";
                        const string ttd = "Move to the last page in the current document.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/PageLast_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "4",
                                Command = bd.PageLastCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Page number text box cached under "Page". The short key is distinct from "Pages" and
        /// "Page(s)". Its initializer ends with a trailing comma, which C# allows.
        /// </summary>
        public static ControlData PageNumber
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Page";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Jump to Page Number";
                        const string ttd = "Enter a valid page number to display that page.";

                        var data = new TextBoxData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "G",
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Layout reset button cached under "Restore Layout", with the Frames_16 image and
        /// bd.RestoreLayoutCommand. AppMenuDefault offers similar text under another key but has no
        /// command.
        /// </summary>
        public static ControlData RestoreLayout
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Restore Layout";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Restore the default window layout.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/Frames_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "R",
                                Command = bd.RestoreLayoutCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Zoom-out button cached under "Zoom Out", with key tip "6".
        /// </summary>
        public static ControlData ZoomOut
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Zoom Out";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Zoom Out on the currently displayed page.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/ZoomOut_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "6",
                                Command = bd.ZoomOutCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Zoom-in button cached under "Zoom In", with key tip "5".
        /// </summary>
        public static ControlData ZoomIn
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Zoom In";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Zoom In on the currently displayed page.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/ZoomIn_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "5",
                                Command = bd.ZoomInCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Fit-to-window button cached under "Zoom Fit", whose tooltip title "Fit to Window"
        /// differs from the key. Key tip "7".
        /// </summary>
        public static ControlData ZoomFit
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Zoom Fit";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Fit to Window";
                        const string ttd = "Adjust zoom to fit whole page in window.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/ZoomFit_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "7",
                                Command = bd.ZoomFitCommand

                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Fit-to-width button cached under "Zoom Width", with key tip "8" and bd.ZoomWidthCommand.
        /// </summary>
        public static ControlData ZoomWidth
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Zoom Width";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Fit to Width";
                        const string ttd = "Adjust zoom to fit page width to window.";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/ZoomWidth_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "8",
                                Command = bd.ZoomWidthCommand

                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Actual-size button cached under "Zoom Full", with key tip "9" and bd.ZoomFullCommand.
        /// </summary>
        public static ControlData ZoomFull
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Zoom Full";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Actual Size";
                        const string ttd = "Show the full size image (no zoom).";

                        var data = new ButtonData
                            {
                                SmallImage = new Uri(_uriBase + "Images/ZoomFull_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "9",
                                Command = bd.ZoomFullCommand
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Slider entry cached under "Page Thumbnail Size", shaped like FolderThumbSize with an
        /// explicitly empty KeyTip.
        /// </summary>
        public static ControlData PageThumbSize
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Page Thumbnail Size";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Slide to adjust size of page thumbnails.";

                        var data = new SliderData
                            {
                                Label = ttt,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = ""
                            };
                        _dataCollection[keystring] = data;
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        #endregion

        #region annotations

        /// <summary>
        /// Group entry for saving and deleting annotations, cached under "Save &amp; Delete", with
        /// only the Save_32 image.
        /// </summary>
        public static ControlData AnnoSaveGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Save & Delete";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                LargeImage = new Uri(_uriBase + "Images/Save_32.png", UriKind.Absolute),
                                KeyTip = "D"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Group entry for annotations, cached under "Annotations", using the "Hot Spot" images,
        /// whose names contain a space that Uri escapes.
        /// </summary>
        public static ControlData AnnotationGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Annotations";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                SmallImage = new Uri(_uriBase + "Images/Hot Spot_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Hot Spot_32.png", UriKind.Absolute),
                                KeyTip = "H"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Save button cached under "Save", bound to ApplicationCommands.Save. Both image slots use
        /// Save_32.png.
        /// </summary>
        public static ControlData Save
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Save";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Save changes to current file.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/Save_32.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Save_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = ApplicationCommands.Save,
                                KeyTip = "S"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Burn button cached under "Burn", with bd.BurnAnnotationsCommand. Its image names
        /// "burn_16.png" and "burn_32.png" are lowercase.
        /// </summary>
        public static ControlData Burn
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Burn";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Burn annotations into image, making them permanent.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/burn_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/burn_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = bd.BurnAnnotationsCommand,
                                KeyTip = "B"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Show/hide toggle cached under "Show/Hide Annotations" with the shorter label
        /// "Show/Hide". Command is set to null explicitly, so this entry carries no command from
        /// this class.
        /// </summary>
        public static ControlData ShowAnnotations
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Show/Hide Annotations";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Show or hide annotation display.";

                        var data = new ToggleButtonData
                            {
                                Label = "Show/Hide",
                                SmallImage = new Uri(_uriBase + "Images/ShowHide_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/ShowHide_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                Command = null,
                                KeyTip = "H"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Callout button cached under "Callout". This and the annotation buttons after it derive
        /// their texts and image paths from the key. Worked example: the key "Callout" gives the
        /// description "Create a Callout annotation." and the images "Images/Callout_16.png" and
        /// "Images/Callout_32.png". Renaming a key therefore also changes its image file names.
        /// </summary>
        public static ControlData Callout
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Callout";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        // Both parts are constants, so the compiler joins this at compile time and
                        // ttd remains a const string.
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "C",
                                Command = bd.CalloutCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Ellipse button cached under "Ellipse". Its description uses "an" ("Create an Ellipse
        /// annotation."), which is the only wording difference from Callout's pattern.
        /// </summary>
        public static ControlData Ellipse
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Ellipse";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create an " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "E",
                                Command = bd.EllipseCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Embedded-image button cached under "Embedded Image". The key's space flows into the
        /// derived file names "Embedded Image_16.png" and "Embedded Image_32.png", which Uri
        /// escapes with %20.
        /// </summary>
        public static ControlData EmbeddedImage
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Embedded Image";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create an " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "I",
                                Command = bd.EmbeddedImageCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Freehand button cached under "Freehand", with key tip "H" and bd.FreehandCommand, using
        /// the key-derived images.
        /// </summary>
        public static ControlData Freehand
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Freehand";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "H",
                                Command = bd.FreehandCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Hot-spot button cached under "Hot Spot". No Command is assigned, so it gets its
        /// key-derived texts and images but no action from this class.
        /// </summary>
        public static ControlData HotSpot
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Hot Spot";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "H"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Hot-spot freehand button cached under "Hot Spot Freehand", built like HotSpot without a
        /// command. Its initializer ends with a trailing comma after the key tip.
        /// </summary>
        public static ControlData HotSpotFreehand
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Hot Spot Freehand";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "O",
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Line button cached under "Line", with key tip "L" and bd.LineCommand. The key "PDF Line"
        /// of PDFLine is a different string, so the two never share a slot.
        /// </summary>
        public static ControlData Line
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Line";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "L",
                                Command = bd.LineCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Multi-line button cached under "Lines", with key tip "N". The plural key is distinct
        /// from "Line" under ordinal comparison.
        /// </summary>
        public static ControlData Lines
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Lines";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "N",
                                Command = bd.LinesCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Polygon button cached under "Polygon", with key tip "G" and bd.PolygonCommand.
        /// </summary>
        public static ControlData Polygon
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Polygon";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "G",
                                Command = bd.PolygonCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Rectangle button cached under "Rectangle", with key tip "R" and bd.RectangleCommand.
        /// </summary>
        public static ControlData Rectangle
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Rectangle";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "R",
                                Command = bd.RectangleCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Referenced-image button cached under "Referenced Image", with key tip "M" and
        /// key-derived image names containing a space.
        /// </summary>
        public static ControlData ReferencedImage
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Referenced Image";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "M",
                                Command = bd.ReferencedImageCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Rubber-stamp button cached under "Rubber Stamp", with key tip "U" and
        /// bd.RubberStampCommand.
        /// </summary>
        public static ControlData RubberStamp
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Rubber Stamp";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "U",
                                Command = bd.RubberStampCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Text annotation button cached under "AnnoText", so it does not take the "Text" slot
        /// already used by SearchText. The label is set to "Text" by hand, and the images are fixed
        /// to Text_16 and Text_32 rather than derived from the key. Its title and description still
        /// come from the key, giving "AnnoText" and "Create a AnnoText annotation.".
        /// </summary>
        public static ControlData AnnotationText
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "AnnoText";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = "Text",
                                SmallImage = new Uri(_uriBase + "Images/Text_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/Text_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "T",
                                Command = bd.TextCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// PDF line button cached under "PDF Line", with key tip "J" and key-derived images "PDF
        /// Line_16.png" and "PDF Line_32.png".
        /// </summary>
        public static ControlData PDFLine
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "PDF Line";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "J",
                                Command = bd.PDFLineCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// PDF markup button cached under "PDF Highlight". The key-derived image paths resolve to
        /// the same PDF Highlight files used by the search highlight and redact items and by
        /// DetectAnno.
        /// </summary>
        public static ControlData PDFMarkup
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "PDF Highlight";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Create a " + keystring + " annotation.";

                        var data = new ButtonData
                            {
                                Label = keystring,
                                SmallImage = new Uri(_uriBase + "Images/" + keystring + "_16.png", UriKind.Absolute),
                                LargeImage = new Uri(_uriBase + "Images/" + keystring + "_32.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "H",
                                Command = bd.PDFMarkupCommand
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Group entry for annotation colors, cached under "Colors", with only the Colors_32 image.
        /// </summary>
        public static ControlData ColorGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const String keystring = "Colors";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                        {
                            LargeImage = new Uri(_uriBase + "Images/Colors_32.png", UriKind.Absolute),
                            KeyTip = "C"
                        };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Color picker entry cached under "Line Color", with key tip "O". Only descriptive fields
        /// are set; no color value is given here.
        /// </summary>
        public static ControlData LineColor
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Line Color";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Annotation outline color.";

                        var data = new ColorPickerData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "O"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Color picker entry cached under "Fill Color", with key tip "K", shaped like LineColor.
        /// </summary>
        public static ControlData FillColor
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Fill Color";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Annotation fill color.";

                        var data = new ColorPickerData
                            {
                                Label = keystring,
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "K"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Font size text box cached under "Font Size". Its Label is set to an empty string, so
        /// only the tooltip title carries the name.
        /// </summary>
        public static ControlData FontSize
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Font Size";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = keystring;
                        const string ttd = "Annotation text font size.";

                        var data = new TextBoxData
                            {
                                Label = "",
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                KeyTip = "F"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Group entry for mouse modes, cached under "Mouse Action", with only the Mouse_32 image.
        /// </summary>
        public static ControlData MouseGroup
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "Mouse Action";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        var data = new GroupData(keystring)
                            {
                                LargeImage = new Uri(_uriBase + "Images/Mouse_32.png", UriKind.Absolute),
                                KeyTip = "M"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Radio entry cached under "MouseNone" with the label "None". GroupName takes the entry's
        /// own key, so the four mouse entries get four different group names: "MouseNone",
        /// "MouseZoom", "MouseSelect" and "MousePan".
        /// </summary>
        public static ControlData MouseNone
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "MouseNone";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "None";
                        const string ttd = "Default. Use to select and edit annotations.";

                        var data = new RadioButtonData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/Pointer_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                GroupName = keystring,
                                KeyTip = "N"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Radio entry cached under "MouseZoom" with the label "Zoom", using the Zoom_16 image and
        /// key tip "Z".
        /// </summary>
        public static ControlData MouseZoom
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "MouseZoom";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Zoom";
                        const string ttd = "Automatically zoom in to selected region. Right-click zooms out.";

                        var data = new RadioButtonData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/Zoom_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                GroupName = keystring,
                                KeyTip = "Z"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Radio entry cached under "MouseSelect" with the label "Select" and key tip "L".
        /// </summary>
        public static ControlData MouseSelect
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "MouseSelect";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Select";
                        const string ttd = "Click and drag selects a sub-region of the displayed image.";

                        var data = new RadioButtonData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/Select_16.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                GroupName = keystring,
                                KeyTip = "L"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        /// <summary>
        /// Radio entry cached under "MousePan" with the label "Pan", using the Pan_16BW image and
        /// key tip "K".
        /// </summary>
        public static ControlData MousePan
        {
            get
            {
                lock (_lockObject)
                {
                    const string keystring = "MousePan";
                    if (!_dataCollection.ContainsKey(keystring))
                    {
                        const string ttt = "Pan";
                        const string ttd = "Click and drag scrolls the image.";

                        var data = new RadioButtonData
                            {
                                Label = ttt,
                                SmallImage = new Uri(_uriBase + "Images/Pan_16BW.png", UriKind.Absolute),
                                ToolTipTitle = ttt,
                                ToolTipDescription = ttd,
                                GroupName = keystring,
                                KeyTip = "K"
                            };
                        _dataCollection[keystring] = data; 
                    }
                    return _dataCollection[keystring];
                }
            }
        }

        #endregion

        private static void DefaultExecuted()
        {
        }

        private static bool DefaultCanExecute()
        {
            return true;
        }

        /// <summary>
        /// Source of every bd.*Command used above, created once by this static field initializer.
        /// Each property reads its command from bd only when its entry is first built, and cached
        /// entries are never rebuilt. If this public field is given a new BrowserData later,
        /// entries already built keep the commands read before the change, and only entries built
        /// afterwards read from the new instance.
        /// </summary>
        public static FileModel.BrowserData bd = new BrowserData();

        /// <summary>
        /// One lock object shared by all getters, so every first-time build in the class is
        /// serialized. A slow constructor in one property delays first reads of all the others.
        /// </summary>
        private static object _lockObject = new object();
        /// <summary>
        /// Cache from key string to the single object each property hands out. It grows by at most
        /// one entry per property and is never cleared in this class. Static field initializers run
        /// before any static field is first used, so declaring it after the properties does not
        /// leave it null when a getter runs.
        /// </summary>
        private static readonly Dictionary<string, ControlData> _dataCollection = new Dictionary<string, ControlData>();
    }
}
