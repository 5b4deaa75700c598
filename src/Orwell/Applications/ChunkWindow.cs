/*
 * Builds and runs a popup window that shows one data chunk. Callers add a header, data columns for
 * a target person and at most one side person, icon-and-text data rows, enable or disable buttons,
 * and conflict footers. Each piece is instantiated from shared prefabs and parented under either
 * the header/footer container or the data container. Header, footer and separator objects are
 * recorded so that AdjustLayoutToWindowWidth can stretch them to the combined column width. The
 * scheme of the last data row or footer decides the arrow colour when FlipArrowToBottom is called.
 * Once hover bounds are set, every frame closes the window through ChunkInfoWindowTool as soon as
 * the mouse leaves that polygon.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using UnityEngine.Events;

namespace Orwell.Applications
{
    public class ChunkWindow : MonoBehaviour
    {
        /// <summary>
        /// Selects the prefab variants and colours used for headers, rows, buttons, arrow and
        /// background.
        /// </summary>
        public enum ColorScheme
        {
            ProfileUpdate,
            ConflictingUpdate,
            FormerConflictingUpdate,
            DataSubmitted,
            DataDisabled,
            DataInvalid,
            DataExpired,
        }

        /// <summary>
        /// The header and footers share this container: headers are moved to the top and footers
        /// are appended below.
        /// </summary>
        public Transform _headerAndFooterContainer;
        public Transform _dataContainer;

        public UnityEngine.UI.Image _dataBackground;
        public UnityEngine.UI.Image _arrow;
        public UnityEngine.UI.Image _windowOutline;
        /// <summary>
        /// Corners of the hover polygon. While this is null or empty, both the close-on-leave check
        /// in Update and the gizmo drawing are skipped.
        /// </summary>
        Vector2[] _polyPoints;

	    [Header( "Data Icons" )]
	    public Sprite NameIcon;
	    public Sprite PortraitIcon;
	    public Sprite DateOfBirthIcon;
	    public Sprite OccupationIcon;
	    public Sprite ResidenceIcon;
	    public Sprite RelationshipIcon;
	    public Sprite AppearenceIcon;
	    public Sprite PersonalityAttitudeIcon;
	    public Sprite BackgroundIcon;
	    public Sprite ContactsIcon;
	    public Sprite CommunicationIcon;
	    public Sprite ActivitiesIcon;
	    public Sprite AliasesIcon;
	    public Sprite NewProfileForSidePersonIcon;

        /// <summary>
        /// Created on the first SaveLayoutElement call. It holds the layout elements of the header,
        /// the footers and the footer separator lines, whose widths AdjustLayoutToWindowWidth sets.
        /// </summary>
        List<LayoutElement> _layoutElements;

        /// <summary>
        /// Colour components are floats from 0 to 1, hence the division by 255.
        /// </summary>
        static readonly Color _updateDataBackgroundColor = new Color( 100 / 255f, 138 / 255f, 160 / 255f, 0.9f );
        static readonly Color _conflictingDataBackgroundColor = new Color(225 / 255f, 190 / 255f, 120 / 255f, 0.9f);
        static readonly Color _submittedDataBackgroundColor = new Color(0.5f, 0.5f, 0.5f, 0.9f);
        static readonly Color _disabledDataBackgroundColor = new Color(170 / 255f, 170 / 255f, 170 / 255f, 0.9f);

        static readonly Color _updateArrowColor = new Color(105 / 255f, 155 / 255f, 180 / 255f, 0.9f);
        static readonly Color _updateArrowColorBottom = new Color(100 / 255f, 138 / 255f, 160 / 255f, 0.9f);
        static readonly Color _conflictingArrowColor = new Color(220 / 255f, 170 / 255f, 70 / 255f, 0.9f);
        /// <summary>
        /// Same RGB as the conflicting arrow, but the three-argument constructor leaves alpha at 1,
        /// so the solved-conflict arrow is fully opaque.
        /// </summary>
        static readonly Color _conflictingSolvedArrowColor = new Color(220 / 255f, 170 / 255f, 70 / 255f);
        static readonly Color _submittedArrowColor = new Color(0, 0, 0, 0.8f);
        static readonly Color _submittedArrowColorBottom = new Color(0.5f, 0.5f, 0.5f, 0.9f);
        /// <summary>
        /// These reuse fields declared above. Static initializers run in textual order, so the
        /// referenced fields must stay above these lines, or these would read uninitialized default
        /// values.
        /// </summary>
        static readonly Color _disabledArrowColor = _submittedArrowColorBottom;
        static readonly Color _disabledArrowColorBottom = _disabledDataBackgroundColor;

        /// <summary>
        /// Width of one data column. AdjustLayoutToWindowWidth multiplies it by the column count.
        /// </summary>
        static readonly float COLUMN_WIDTH = 570;

        /// <summary>
        /// Column that receives target-person rows. Each AddTargetPersonDataColumn call replaces
        /// it, so rows always go into the newest target column.
        /// </summary>
        GameObject _currentDataColumn;
        /// <summary>
        /// Null until AddSidePersonDataColumn runs. Once it is set, data rows and buttons go here
        /// instead of the target column.
        /// </summary>
        GameObject _sidePersonDataColumn;

        /// <summary>
        /// Counts both target and side columns. It decides whether a separator line is needed and
        /// sets the total window width.
        /// </summary>
        int _dataColumnCount = 0;
        /// <summary>
        /// Number of footers added so far. The first footer gets no separator line above it.
        /// </summary>
        int _footerCount = 0;

        /// <summary>
        /// Solved state of the latest conflict footer. CreateFooterHorizontalLine compares it with
        /// the next footer.
        /// </summary>
        bool _lastConflictWasSolved = false;

        /// <summary>
        /// Scheme of the most recently created data row or footer. FlipArrowToBottom colours the
        /// arrow from it, so the last added element decides the bottom arrow colour.
        /// </summary>
        ChunkWindow.ColorScheme _bottomElementsColorScheme;

        /// <summary>
        /// Sets the window background from the scheme's background colour.
        /// </summary>
        public void SetDataBackgroundColor(ChunkWindow.ColorScheme scheme)
        {
            _dataBackground.color = GetSchemeBackgroundColor(scheme);
        }

        /// <summary>
        /// Pass bottom as true when the arrow sits below the window, so the bottom variant of the
        /// colour is used.
        /// </summary>
        public void SetArrowColor(ChunkWindow.ColorScheme scheme, bool bottom)
        {
            _arrow.color = GetSchemeArrowColor(scheme, bottom);
        }

        /// <summary>
        /// FormerConflictingUpdate has no case here and falls through to white. Invalid and expired
        /// data share the submitted grey.
        /// </summary>
        public Color GetSchemeBackgroundColor(ChunkWindow.ColorScheme scheme)
        {
            switch (scheme)
            {
                case ChunkWindow.ColorScheme.ProfileUpdate:
                    return _updateDataBackgroundColor;
                case ChunkWindow.ColorScheme.ConflictingUpdate:
                    return _conflictingDataBackgroundColor;
                case ChunkWindow.ColorScheme.DataSubmitted:
				case ChunkWindow.ColorScheme.DataInvalid:
                case ChunkWindow.ColorScheme.DataExpired:
                    return _submittedDataBackgroundColor;
                case ChunkWindow.ColorScheme.DataDisabled:
                    return _disabledDataBackgroundColor;
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// For update, submitted-like and disabled schemes, the bottom flag picks a separate
        /// colour. Both conflict schemes return the same colour whichever way the arrow points.
        /// </summary>
        public Color GetSchemeArrowColor(ChunkWindow.ColorScheme scheme, bool bottom)
        {
            switch (scheme)
            {
                case ChunkWindow.ColorScheme.ProfileUpdate:
                    if (bottom)
                        return _updateArrowColorBottom;
                    return _updateArrowColor;
                case ChunkWindow.ColorScheme.ConflictingUpdate:
                    return _conflictingArrowColor;
                case ChunkWindow.ColorScheme.FormerConflictingUpdate:
                    return _conflictingSolvedArrowColor;
                case ChunkWindow.ColorScheme.DataSubmitted:
				case ChunkWindow.ColorScheme.DataInvalid:
                case ChunkWindow.ColorScheme.DataExpired:
                    if (bottom)
                        return _submittedArrowColorBottom;
                    return _submittedArrowColor;
                case ChunkWindow.ColorScheme.DataDisabled:
                    if (bottom)
                        return _disabledArrowColorBottom;
                    return _disabledArrowColor;
                default:
                    return Color.white;
            }
        }

        public void AddHeader(ColorScheme scheme)
        {
            var obj = CreateHeader(scheme);
            ReparentBeneathContainer(obj, _headerAndFooterContainer);
            // Moved to first child so the header sits above any footers already in the shared
            // container.
            obj.transform.SetAsFirstSibling();
            SaveLayoutElement(obj);
        }

        /// <summary>
        /// Requires AddTargetPersonDataColumn to have run, since the row goes into the current
        /// target column.
        /// </summary>
        public void AddPortraitAndNameRow(ColorScheme scheme, String personId, String personName)
        {
            var row = CreatePortraitAndNameRow(scheme, personId, personName);
            ReparentBeneathContainer(row, _currentDataColumn.transform);
        }

        /// <summary>
        /// Requires AddSidePersonDataColumn to have run first, since the row goes into the side
        /// column.
        /// </summary>
        public void AddSidePersonNameRow(ColorScheme scheme, string personId, string personName)
        {
            var row = CreateSidePersonNameRow(scheme, personId, personName);
            ReparentBeneathContainer(row, _sidePersonDataColumn.transform);
        }

        private bool IsSidePersonColumnCreated()
        {
            return _sidePersonDataColumn != null;
        }

        /// <summary>
        /// The target column is chosen only by whether a side column exists. All target-person rows
        /// must therefore be added before AddSidePersonDataColumn is called.
        /// </summary>
        public void AddDataRow(ColorScheme colorScheme, Person.BaseData category, string text)
        {
            var isSidePerson = IsSidePersonColumnCreated();
            GameObject row = CreateDataRow(colorScheme, category, text, isSidePerson);

            if (isSidePerson)
            {
                ReparentBeneathContainer(row, _sidePersonDataColumn.transform);
            }
            else
            {
                ReparentBeneathContainer(row, _currentDataColumn.transform);
            }
        }

        /// <summary>
        /// Conflicting and disabled schemes share one prefab variant, and every other scheme uses
        /// the plain label row. It needs the side column to exist already.
        /// </summary>
        public void AddNewProfileDataRow(ColorScheme colorScheme)
        {
            GameObject row;
            switch (colorScheme)
            {
                case ColorScheme.ConflictingUpdate:
                case ColorScheme.DataDisabled:
                    row = Instantiate(ContentImportPrefabs.Instance._newSidePersonProfileLabelRowConflictingOrDisabled);
                    break;
                
                default:
                    row = Instantiate(ContentImportPrefabs.Instance._newSidePersonProfileLabelRow);
                    break;

            }
            ReparentBeneathContainer(row, _sidePersonDataColumn.transform);
        }

        /// <summary>
        /// The button goes into the side column if one exists, otherwise into the current target
        /// column.
        /// </summary>
        public void AddEnableButton(DataChunk chunk)
        {
            var row = Instantiate(ContentImportPrefabs.Instance._enableButtonRow);

            if (IsSidePersonColumnCreated())
            {
                ReparentBeneathContainer(row, _sidePersonDataColumn.transform);
            }
            else
            {
                ReparentBeneathContainer(row, _currentDataColumn.transform);
            }

            // Takes the first Button in the row, inactive ones included. The prefab is expected to
            // contain at least one.
            var enableButton = row.GetComponentsInChildren<Button>( true )[0];
            // Runtime listeners are cleared first, so the button gets exactly these two calls.
            // Listeners fire in the order added: the ignore flag is toggled first, and then the
            // window reopens to reflect it.
            enableButton.onClick.RemoveAllListeners();
            enableButton.onClick.AddListener(chunk.ToggleChunkIgnore);
            enableButton.onClick.AddListener(ApplicationManager.ChunkInfoWindowTool.ReopenWindow);
        }

        public void AddDisableButton(DataChunk chunk, ChunkWindow.ColorScheme colorScheme )
        {
            GameObject row;
            // Only ConflictingUpdate gets the conflicting-styled row. All other schemes share the
            // plain disable row, and the button wiring below is the same as in AddEnableButton.
            if (colorScheme == ChunkWindow.ColorScheme.ConflictingUpdate)
            {
                row = Instantiate(ContentImportPrefabs.Instance._disableButtonConflictingRow);
            }
            else
            {
                row = Instantiate(ContentImportPrefabs.Instance._disableButtonRow);
            }
            

            if (IsSidePersonColumnCreated())
            {
                ReparentBeneathContainer(row, _sidePersonDataColumn.transform);
            }
            else
            {
                ReparentBeneathContainer(row, _currentDataColumn.transform);
            }
            
            var disableButton = row.GetComponentsInChildren<Button>(true)[0];
            disableButton.onClick.RemoveAllListeners();
            disableButton.onClick.AddListener(chunk.ToggleChunkIgnore);
			disableButton.onClick.AddListener(ApplicationManager.ChunkInfoWindowTool.ReopenWindow);
        }

        /// <summary>
        /// The separator decision is made before the flag is set to unsolved. That way the decision
        /// compares this footer with the previous one.
        /// </summary>
        public void AddConflictFooter(string documentNameWhereConflictIs, string linkId, DataChunk chunk)
        {
            CreateFooterHorizontalLine(false);
            GameObject newRow = CreateConflictFooter(documentNameWhereConflictIs, linkId, chunk);

            _lastConflictWasSolved = false;

            _footerCount += 1;
            ReparentBeneathContainer(newRow, _headerAndFooterContainer);
            SaveLayoutElement(newRow);
        }

        /// <summary>
        /// Same sequence as AddConflictFooter, but the footer shows a count of unknown conflicts
        /// instead of a document link.
        /// </summary>
        public void AddUnknownConflictFooter( int unknownConflictCount )
        {
            CreateFooterHorizontalLine(false);
            GameObject newRow = CreateUnknownConflictFooter(unknownConflictCount);

            _lastConflictWasSolved = false;

            _footerCount += 1;
            ReparentBeneathContainer(newRow, _headerAndFooterContainer);
            SaveLayoutElement(newRow);
        }

        /// <summary>
        /// Solved variant: the separator check and the flag both use true, so consecutive solved
        /// footers are separated from each other.
        /// </summary>
        public void AddUnknownConflictFooterAlreadySolved(int unknownConflictCount)
        {
            CreateFooterHorizontalLine(true);
            GameObject newRow = CreateUnknownConflictFooterAlreadySolved(unknownConflictCount);

            _lastConflictWasSolved = true;

            _footerCount += 1;
            ReparentBeneathContainer(newRow, _headerAndFooterContainer);
            SaveLayoutElement(newRow);
        }

        /// <summary>
        /// The link and text are filled in the same way as the unsolved conflict footer, but from
        /// the former-conflict prefab, and the latest conflict is marked as solved.
        /// </summary>
        public void AddFormerConflictSolvedFooter(string websiteNameWhereConflictIs, string linkId, DataChunk chunk)
        {
            CreateFooterHorizontalLine(true);
            GameObject newRow = CreateFormerConflictSolvedFooter( websiteNameWhereConflictIs, linkId, chunk );

            _lastConflictWasSolved = true;

            _footerCount += 1;
            ReparentBeneathContainer(newRow, _headerAndFooterContainer);
            SaveLayoutElement(newRow);
        }

        /// <summary>
        /// Counts as a footer, but it never adds a separator line before itself and leaves
        /// _lastConflictWasSolved untouched.
        /// </summary>
        public void AddMorePreciseDataFooter()
        {
            GameObject newObj = CreateMorePreciseDataFooter();
            _footerCount += 1;
            ReparentBeneathContainer(newObj, _headerAndFooterContainer);
            SaveLayoutElement(newObj);
        }

        /// <summary>
        /// A line goes between two consecutive footers only when both are unsolved or both are
        /// solved. For example, unsolved followed by unsolved gets a line, while unsolved followed
        /// by solved does not. No line is added before the first footer.
        /// </summary>
        void CreateFooterHorizontalLine(bool newConflictWasSolved)
        {
            if (_footerCount > 0)
            {
                if ((!newConflictWasSolved && !_lastConflictWasSolved) ||
                    (newConflictWasSolved && _lastConflictWasSolved))
                {
                    var lineObj = Instantiate(ContentImportPrefabs.Instance._footerHorizontalLine);
                    ReparentBeneathContainer(lineObj, _headerAndFooterContainer);
                    SaveLayoutElement(lineObj);
                }
            }
        }
        
        /// <summary>
        /// Separator between person columns. The profile-update scheme has its own prefab, and all
        /// other schemes share one.
        /// </summary>
        void CreateVerticalLine(ColorScheme colorScheme)
        {
            GameObject verticalLine;

            switch (colorScheme)
            {
                case ColorScheme.ProfileUpdate:
                    verticalLine = Instantiate(ContentImportPrefabs.Instance._verticalLinePersonSeperatorProfileUpdate);
                    break;

                default:
                    verticalLine = Instantiate(ContentImportPrefabs.Instance._verticalLinePersonSeperator);
                    break;

            }

            ReparentBeneathContainer(verticalLine, _dataContainer);
        }

        /// <summary>
        /// A separator goes in before the second and later target columns. The first call adds only
        /// a column and sets the count to 1. The second call adds a line plus a column and sets the
        /// count to 2.
        /// </summary>
        public void AddTargetPersonDataColumn(ColorScheme colorScheme)
        {
            if (_dataColumnCount > 0)
            {
                CreateVerticalLine(colorScheme);
            }

            _currentDataColumn = CreateDataColumn();
            ReparentBeneathContainer(_currentDataColumn, _dataContainer);

            _dataColumnCount++;
        }

        /// <summary>
        /// The first call creates the side column with a separator (even when no column exists
        /// yet), puts the new-profile label row in it ahead of any data rows, and counts it. Later
        /// calls only reparent the existing column.
        /// </summary>
        public void AddSidePersonDataColumn(ColorScheme colorScheme)
        {
            if (!IsSidePersonColumnCreated())
            {
                CreateVerticalLine(colorScheme);

                _sidePersonDataColumn = CreateDataColumn();

                AddNewProfileDataRow( colorScheme );

                _dataColumnCount++;
            }

            ReparentBeneathContainer(_sidePersonDataColumn, _dataContainer);
        }

        /// <summary>
        /// Each of six schemes maps to its own header prefab. The first Button found, inactive ones
        /// included, is wired to close the window.
        /// </summary>
        GameObject CreateHeader(ChunkWindow.ColorScheme type)
        {
            GameObject row = null;
            switch (type)
            {
                case ChunkWindow.ColorScheme.ProfileUpdate:
                    row = Instantiate(ContentImportPrefabs.Instance._headerProfileUpdate);
                    break;
                case ChunkWindow.ColorScheme.ConflictingUpdate:
                    row = Instantiate(ContentImportPrefabs.Instance._headerConflictingProfileUpdate);
                    break;
                case ChunkWindow.ColorScheme.DataSubmitted:
                    row = Instantiate(ContentImportPrefabs.Instance._headerDataSubmitted);
                    break;
                case ChunkWindow.ColorScheme.DataDisabled:
                    row = Instantiate(ContentImportPrefabs.Instance._headerDataDisabled);
                    break;
                case ChunkWindow.ColorScheme.DataInvalid:
                    row = Instantiate(ContentImportPrefabs.Instance._headerDataInvalid);
                    break;
                case ChunkWindow.ColorScheme.DataExpired:
                    row = Instantiate(ContentImportPrefabs.Instance._headerDataExpired);
                    break;
            }

            var closeButton = row.GetComponentsInChildren<Button>( true )[0];
            closeButton.onClick.AddListener( ApplicationManager.ChunkInfoWindowTool.CloseWindow );

            return row;
        }

        GameObject CreatePortraitAndNameRow(ColorScheme scheme, string personId, string personName)
        {
            GameObject row;
            switch (scheme)
            {
                case ColorScheme.ConflictingUpdate:
                    row = Instantiate(ContentImportPrefabs.Instance._nameRowConflicting);
                    break;

                case ColorScheme.DataDisabled:
                    row = Instantiate(ContentImportPrefabs.Instance._nameRowDataDisabled);
                    break;

                default:
                    row = Instantiate(ContentImportPrefabs.Instance._nameRow);
                    break;
            }

            // GetComponentInChildren returns the first active Image, the row root included, so the
            // portrait must be the first Image in the prefab.
            var portrait = row.GetComponentInChildren<UnityEngine.UI.Image>();
            portrait.sprite = PortraitManager.GetPortrait(personId);

            string nameStringWithLineBreaks = personName;
            // In the aptitude test phase, one- or two-word names are split onto separate lines:
            // "First Last" becomes "First" over "Last". Names of three or more words stay on one
            // line. In every other phase, each space becomes a line break.
            if (GamePhaseManager.CurrentPhase == GamePhaseManager.Phase.AptitudeTest)
            {
                if (nameStringWithLineBreaks.Split(' ').Length < 3)
                {
                    // There are only two words, so we can safely replace all spaces with line breaks without having one line be left empty
                    nameStringWithLineBreaks = nameStringWithLineBreaks.Replace(" ", "\n");
                }

            }
            else
            {
                nameStringWithLineBreaks = nameStringWithLineBreaks.Replace(" ", "\n");
            }



            // The first active text component in the row receives the name.
            var nameLabel = row.GetComponentInChildren<TextMeshProUGUI>();
            nameLabel.text = nameStringWithLineBreaks;

            return row;
        }

        /// <summary>
        /// The side person gets a name only, with no portrait. Disabled and conflicting schemes
        /// share the small prefab variant.
        /// </summary>
        GameObject CreateSidePersonNameRow(ColorScheme scheme, string personId, string personName)
        {
            GameObject row;

            switch (scheme)
            {
                case ColorScheme.DataDisabled:
                case ColorScheme.ConflictingUpdate:
                    row = Instantiate(ContentImportPrefabs.Instance._nameRowDisabledOrConflictingSmall);
                    break;

                default:
                    row = Instantiate(ContentImportPrefabs.Instance._nameRowSmall);
                    break;
            }

            var nameLabel = row.GetComponentInChildren<TextMeshProUGUI>();
            nameLabel.text = personName;
            return row;
        }

        /// <summary>
        /// isSidePerson selects the small prefab variant. Submitted and expired data use the
        /// submitted small row for a side person but the regular row for the target. DataInvalid
        /// and FormerConflictingUpdate fall to the default.
        /// </summary>
        GameObject CreateDataRow(ColorScheme colorScheme, Person.BaseData category, string text, bool isSidePerson)
        {
            GameObject prefab;
            switch (colorScheme)
            {
                case ColorScheme.ConflictingUpdate:
                    prefab = isSidePerson ? ContentImportPrefabs.Instance._dataRowConflictingSmall : ContentImportPrefabs.Instance._dataRowConflicting;
                    break;

                case ColorScheme.DataDisabled:
                    prefab = isSidePerson ? ContentImportPrefabs.Instance._dataRowDisabledSmall : ContentImportPrefabs.Instance._dataRowDisabled;
                    break;

                case ColorScheme.ProfileUpdate:
                    prefab = isSidePerson ? ContentImportPrefabs.Instance._dataRowSmall : ContentImportPrefabs.Instance._dataRow;
                    break;

                case ColorScheme.DataSubmitted:
                case ColorScheme.DataExpired:
                    prefab = isSidePerson ? ContentImportPrefabs.Instance._dataRowSubmittedSmall : ContentImportPrefabs.Instance._dataRow;
                    break;

                default:
                    prefab = isSidePerson ? ContentImportPrefabs.Instance._dataRowSmall : ContentImportPrefabs.Instance._dataRow;
                    break;

            }

            GameObject row = Instantiate(prefab);
            
            var categoryIcon = GetSpriteForDataField(category);

            // Index 1 is the second Image in hierarchy order, inactive ones included, and holds
            // the category icon. Index 0 is the first Image, which is the row root when the root
            // has one.
            var categoryIconImage = row.GetComponentsInChildren<UnityEngine.UI.Image>(true)[1];
            categoryIconImage.sprite = categoryIcon;

            // The first text component, inactive ones included, holds the data text.
            var dataLabel = row.GetComponentsInChildren<TextMeshProUGUI>(true)[0];
            dataLabel.text = text;

            // Set on every row, so only the last row or footer added before FlipArrowToBottom
            // decides the arrow colour.
            _bottomElementsColorScheme = colorScheme;

            return row;
        }

        /// <summary>
        /// Maps each category to its inspector-assigned icon, and Empty to the new-profile icon.
        /// Any other value returns null, leaving the Image without a sprite.
        /// </summary>
        Sprite GetSpriteForDataField(Person.BaseData category)
        {
	        switch( category )
	        {
		        case Person.BaseData.Name:
			        return NameIcon;
		        case Person.BaseData.Portrait:
			        return PortraitIcon;
		        case Person.BaseData.DateOfBirth:
			        return DateOfBirthIcon;
		        case Person.BaseData.Occupation:
			        return OccupationIcon;
		        case Person.BaseData.Residence:
			        return ResidenceIcon;
		        case Person.BaseData.Relationship:
			        return RelationshipIcon;
		        case Person.BaseData.Appearance:
			        return AppearenceIcon;
		        case Person.BaseData.PersonalityAttitude:
			        return PersonalityAttitudeIcon;
		        case Person.BaseData.Background:
			        return BackgroundIcon;
		        case Person.BaseData.Contacts:
			        return ContactsIcon;
		        case Person.BaseData.Communication:
			        return CommunicationIcon;
		        case Person.BaseData.Activities:
			        return ActivitiesIcon;
		        case Person.BaseData.Aliases:
			        return AliasesIcon;
				case Person.BaseData.Empty:
					return NewProfileForSidePersonIcon;
                default:
                    return null;
	        }
        }

        GameObject CreateConflictFooter(string documentNameWhereConflictIs, string linkId, DataChunk chunk)
        {
            GameObject row = Instantiate(ContentImportPrefabs.Instance._conflictFooterRow);
            AddTextAndLinkToConflictFooter(row, documentNameWhereConflictIs, linkId, chunk);
            // Conflict footers override the scheme left by data rows, so a bottom arrow below them
            // gets the conflicting colour.
            _bottomElementsColorScheme = ColorScheme.ConflictingUpdate;
            return row;
        }

        GameObject CreateFormerConflictSolvedFooter(string websiteNameWhereConflictIs, string linkId, DataChunk chunk)
        {
            GameObject row = Instantiate(ContentImportPrefabs.Instance._formerConflictFooterRow);
            AddTextAndLinkToConflictFooter(row, websiteNameWhereConflictIs, linkId, chunk);
            _bottomElementsColorScheme = ColorScheme.FormerConflictingUpdate;
            return row;
        }

        /// <summary>
        /// Recorded as DataInvalid, so a bottom arrow after this footer gets the submitted grey
        /// bottom colour.
        /// </summary>
        GameObject CreateMorePreciseDataFooter()
        {
            _bottomElementsColorScheme = ChunkWindow.ColorScheme.DataInvalid;
            return Instantiate( ContentImportPrefabs.Instance._morePreciseDataFooter );
        }

        GameObject CreateUnknownConflictFooter(int unknownConflictCount)
        {
            GameObject row = Instantiate(ContentImportPrefabs.Instance._unknownConflictFooterRow);
            AddChunkCountText(row, unknownConflictCount);
            _bottomElementsColorScheme = ColorScheme.ConflictingUpdate;
            return row;
        }

        GameObject CreateUnknownConflictFooterAlreadySolved(int unknownConflictCount)
        {
            GameObject row = Instantiate(ContentImportPrefabs.Instance._unknownConflictAlreadySolvedFooterRow);
            _bottomElementsColorScheme = ChunkWindow.ColorScheme.FormerConflictingUpdate;
            AddChunkCountText(row, unknownConflictCount);
            return row;
        }

        /// <summary>
        /// Every "0" in the label is replaced by the count. For counts above 1, "datachunk" and
        /// "was" are made plural. For example, a label reading '0 datachunk was found' with count 3
        /// becomes '3 datachunks were found', while count 1 keeps the singular.
        /// </summary>
        void AddChunkCountText(GameObject row, int unknownConflictCount)
        {
            TMPro.TextMeshProUGUI footerLabel = row.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true)[0];
            string newText = footerLabel.text.Replace("0", unknownConflictCount.ToString());

            if (unknownConflictCount > 1)
            {
                newText = newText.Replace("datachunk", "datachunks");
                newText = newText.Replace("was", "were");
            }
                
            footerLabel.text = newText;
        }

        /// <summary>
        /// Records the object's LayoutElement for AdjustLayoutToWindowWidth. The list is created on
        /// first use.
        /// </summary>
        void SaveLayoutElement(GameObject obj)
        {
            if (_layoutElements == null)
                _layoutElements = new List<LayoutElement>();

            LayoutElement element = obj.GetComponent<LayoutElement>();
            _layoutElements.Add(element);
        }

        /// <summary>
        /// Sets every recorded element's preferred width to the full column span: a target and a
        /// side column give 2 × 570 = 1140. At least one header or footer must have been recorded
        /// first, since the list is only created in SaveLayoutElement.
        /// </summary>
        public void AdjustLayoutToWindowWidth()
        {
            float totalWidth = _dataColumnCount * COLUMN_WIDTH;
            for (int i = 0; i < _layoutElements.Count; ++i)
            {
                _layoutElements[i].preferredWidth = totalWidth;
            }
        }

        /// <summary>
        /// The label's placeholder, an empty pair of double quotes, is replaced in one of two ways.
        /// If the conflict lies in the chunk's own document, it becomes "this document"; otherwise
        /// it becomes the document name in quotes.
        /// </summary>
        void AddTextAndLinkToConflictFooter(GameObject row, string documentNameWhereConflictIs, string linkId, DataChunk chunk)
        {
            Debug.LogError("documentNameWhereConflictIs: " + documentNameWhereConflictIs);
            TMPro.TextMeshProUGUI nameLabel = row.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true)[0];

            Debug.LogError("old label.text: " + nameLabel.text);

            string newText;
            if (documentNameWhereConflictIs == chunk.Document.DisplayName)
            {
                newText = nameLabel.text.Replace("\"\"", "this document");
            }
            else
            {
                newText = nameLabel.text.Replace("\"\"", "\"" + documentNameWhereConflictIs + "\"");
            }

            nameLabel.text = newText;
            Debug.LogError("newText: " + newText);
            Debug.LogError("newText: " + nameLabel.text);
            // Runs after the placeholder is replaced, so name occurrences are resolved against the
            // final label text.
            NameResolver.Instance.UpdateOccurences(nameLabel, NameOccurrence.DocumentType.Neither);

            // The row's first ChunkImageLink, inactive ones included, is pointed at the chunk.
            ChunkImageLink link = row.GetComponentsInChildren<ChunkImageLink>(true)[0];
            link._chunk = chunk;            
        }

        GameObject CreateDataColumn()
        {
            return Instantiate(ContentImportPrefabs.Instance._dataColumn);
        }

        /// <summary>
        /// SetParent keeps the world position by default. Scale and local position are therefore
        /// reset afterwards, which places the object at the parent's origin with unit scale.
        /// </summary>
        public void ReparentBeneathContainer(GameObject go, Transform parent)
        {
            go.transform.SetParent(parent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Call this after all rows and footers are added, because the arrow colour comes from the
        /// last one. The outline switches to the flipped sprite only if an outline is assigned.
        /// </summary>
        public void FlipArrowToBottom()
        {
            _arrow.transform.localEulerAngles = new Vector3(0, 0, 180);
            // Moving the arrow to the last sibling places it after all the window's other
            // children.
            _arrow.transform.SetAsLastSibling();
            SetArrowColor(_bottomElementsColorScheme, true);

            if (_windowOutline != null)
            {
                _windowOutline.sprite = ContentImportPrefabs.Instance._chunkWindowOutlineFlipped;
            }
        }

        /// <summary>
        /// Supplying points turns on the per-frame leave check in Update and the gizmo drawing.
        /// </summary>
        public void SetChunkWindowHoverBounds(Vector2[] points)
        {
            _polyPoints = points;
        }

        /// <summary>
        /// Draws a sphere of radius 5 at each point, shaded from black by 0.09 per index so the
        /// point order is visible: index 10 is 0.9 grey.
        /// </summary>
        void OnDrawGizmos()
        {
            if (_polyPoints == null || _polyPoints.Length == 0)
                return;

            Color gizmoColor = Color.black;
            Gizmos.color = gizmoColor;
            for (int i = 0; i < _polyPoints.Length; i++)
            {
                gizmoColor = new Color(i * 0.09f, i * 0.09f, i * 0.09f);
                Gizmos.color = gizmoColor;
                Gizmos.DrawSphere(_polyPoints[i], 5f);
            }
        }

        /// <summary>
        /// On each frame with bounds set, the mouse position is tested against the polygon, and the
        /// window is closed once it lies outside.
        /// </summary>
        void Update()
        {
            if (_polyPoints != null && _polyPoints.Length != 0)
            {
                if (!PointInPolygon(Input.mousePosition))
                {
                    ApplicationManager.ChunkInfoWindowTool.CloseWindow();
                }
            }
        }

        /// <summary>
        /// Even-odd ray cast to the right of p. An edge from vertex j to vertex i toggles the
        /// result when p.y lies in its half-open y range and the edge crosses that row to the right
        /// of p.x. The y test excludes horizontal edges, so the division never sees zero.
        /// </summary>
        static bool ContainsPoint(Vector2[] polyPoints, Vector2 p)
        {
            var j = polyPoints.Length - 1;
            var inside = false;
            for (int i = 0; i < polyPoints.Length; j = i++)
            {
                if (((polyPoints[i].y <= p.y && p.y < polyPoints[j].y) ||
                    (polyPoints[j].y <= p.y && p.y < polyPoints[i].y)) &&
                    (p.x < (polyPoints[j].x - polyPoints[i].x) * (p.y - polyPoints[i].y) / (polyPoints[j].y - polyPoints[i].y) + polyPoints[i].x))
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>
        /// Even-odd test that counts edge crossings to the left of p. Take the square
        /// (0,0),(10,0),(10,10),(0,10). For p (5,5), only the left edge straddles y = 5 to the left
        /// of p, so one toggle gives inside. For p (15,5), the right edge at x = 10 also crosses,
        /// and two toggles give outside.
        /// </summary>
        bool PointInPolygon(Vector2 p)
        {
            int i;
            int j;
            int nvert = _polyPoints.Length;

            bool c = false;
            for (i = 0, j = nvert - 1; i < nvert; j = i++)
            {
                // The x pre-check skips edges lying wholly to the right of p. The straddle test
                // guarantees the two y values differ, so the division is never by zero.
                if (((_polyPoints[i].y < p.y && _polyPoints[j].y >= p.y) || (_polyPoints[j].y < p.y && _polyPoints[i].y >= p.y)) &&
                    (_polyPoints[i].x <= p.x || _polyPoints[j].x <= p.x))
                    c ^= _polyPoints[i].x + (p.y - _polyPoints[i].y) / (_polyPoints[j].y - _polyPoints[i].y) * (_polyPoints[j].x - _polyPoints[i].x) < p.x;
            }


            // True for an odd number of crossings, meaning p is inside the polygon.
            return c;
        }
    }
}
