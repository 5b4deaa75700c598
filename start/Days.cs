using System.Collections.Generic;

/// <summary>
/// The story flow of the game scene, as plain data: three days and the ending. Each day opens with its weather in the
/// in-game menu and a commentary the player clicks through, gives an objective, holds for a timed delay and ends with
/// the logout and its summary. An objective waits for one data-chunk upload. On the last day, a player still logged in when its delay has passed
/// gets the ending (the end animation and the credits) instead of the teaser.
/// A day's content (the content files' Flow methods) gets the day's summary as its end: each branch that runs on its
/// own (delays, deliveries, messages the player only clicks away, chats and calls) connects its last state to it. The
/// summary waits for every connection into it, so the logout comes once the day's delay and all those branches have
/// run; a branch that follows the player's upload holds the logout until the upload and the branch are done. A branch
/// that waits on the player's own choice (a chunk, a drop, the clock, which uploads move on) does not connect: what is
/// left of it at the logout is dropped with the rest of the day. The last day's ending, which follows a player still
/// logged in after the logout was offered, does not connect either.
/// </summary>
public static class Days
{
    public const string Supervisor = "CHAR_SUPERVISOR", Ending = "Ending";
    public const float DelaySeconds = 5f, LastDayDelaySeconds = 30f, MontageSeconds = 50f;
    public const string UploadsDone = "Three tips in one night: the city thanks its watchful citizens";

    /// <summary>Each day's weather, temperature and motto in the in-game menu.</summary>
    static readonly (string weather, int degrees, string motto)[] Weather =
        { ("Sunny", 21, "Every detail counts."), ("Cloudy", 16, "Look twice."), ("Storm", 11, "Stay alert.") };

    public static void Persons(Cosmos cosmos) =>
        cosmos.Add(new Person("Anna Berg", Supervisor, "Anna Berg", "Anna", "", "Anna", "", "Anna", "", true));

    public static void Configure(FlowFSMController controller)
    {
        var b = new FlowBuilder(1000);
        var flows = new List<FlowOptions>();
        for (int day = 1; day <= 3; day++)
        {
            var talk = b.Add<NewCommentaryState>("Commentary day " + day);
            var lines = new[] { "Good morning. This is day " + day + ".", "Click through, then wait for the end of the day." };
            FlowState last = talk;
            for (int i = 0; i < lines.Length; i++)
            {
                var line = b.Add<NewCommentaryLineState>("Line " + day + "." + (i + 1), l => { l.Commentary = talk; l.SpeakerId = Supervisor; l.Text = lines[i]; });
                FlowBuilder.Connect(last, line, direction: last == talk ? FlowStateConnection.DirectionType.Submerge : FlowStateConnection.DirectionType.Sibling);
                last = line;
            }
            var objective = b.Add<NewObjectiveState>("Objective day " + day, o => o.ObjectiveText.SetText(GameScene.Language, "Upload one data chunk on day " + day));
            var upload = b.Add<WaitState>("Upload day " + day, w => { w.NumberOfActions = 1; w.ShowCounterInUI = w.CountDataChunksOnly = true; });
            var solved = b.Add<ObjectiveSolvedState>("Solved day " + day, s => s.ObjectiveState = objective);
            var delay = b.Add<DelayState>("Delay day " + day, d => d.Seconds = DelaySeconds);
            var summary = b.Add<NewDebriefingElementState>("Summary day " + day, e => { e.GlobalHeadlineText = "Day " + day; e.Text = "Your work of day " + day + " is done."; });
            var end = b.Add<LevelCompleteState>("Level complete day " + day);
            FlowBuilder.Chain(talk, objective, upload, solved);
            FlowBuilder.Chain(talk, delay, summary, end);
            var (weather, degrees, motto) = Weather[day - 1];
            FlowBuilder.Chain(ChangeWeather(b, weather, degrees, motto), summary);
            if (day == 1) ClockAndUploads(b, talk, solved);
            if (day == 1) Documents.Flow(b, talk, summary);
            else Documents.LaterDay(b, talk, day);
            if (day == 1) AppsContent.Flow(b, talk, solved, summary);
            MediaContent.Flow(b, talk, day, summary);
            if (day == 3)
            {
                var late = b.Add<DelayState>("Day 3 runs out", d => d.Seconds = LastDayDelaySeconds);
                var stillIn = b.Add<IfElseState>("Still logged in", s => { s.UnsolvedEntities.Add(end); s.CountUnsolved = 1; });
                FlowBuilder.Chain(delay, late, stillIn, b.Add<StartEndingFlowState>("Start ending", s => s.EndingFlowId = Ending));
            }
            flows.Add(new FlowOptions { _name = "Day " + day, _flowIndex = day - 1, _flowStateCollectionObject = b.Collection("Day " + day, day - 1) });
        }
        FlowBuilder.Chain(b.Add<DelayState>("Montage", d => d.Seconds = MontageSeconds), b.Add<LaunchCreditAnimationState>("Credits"));
        var levelNames = new StringStringDictionary { { "Day 1", "Episode 1: Monday" }, { "Day 2", "Episode 2: Tuesday" }, { "Day 3", "Episode 3: Wednesday" } };
        FlowBuilder.Set(controller, "_flowConfiguration", flows);
        FlowBuilder.Set(controller, "_endingFlows", new List<FlowOptions> { new FlowOptions { _name = Ending, _flowStateCollectionObject = b.Collection(Ending, 3) } });
        FlowBuilder.Set(controller, "_flowLevelNames", levelNames);
    }

    static FlowState ChangeWeather(FlowBuilder b, string weather, int degrees, string motto = "") =>
        b.Add<ChangeWeatherState>("Weather: " + weather, w => { w.WeatherText = weather; w.Degrees = degrees; w.Quote = motto; });

    /// <summary>
    /// Day 1's clock and uploads, which wait on the player: rain sets in at ten past twelve and clears twenty minutes
    /// later. The day's uploads are counted apart from the objective, whose solving asks one more of them; once none
    /// remains, the ticker reports it.
    /// </summary>
    static void ClockAndUploads(FlowBuilder b, FlowState talk, FlowState solved)
    {
        FlowBuilder.Chain(talk, b.Add<AtClockTimeState>("Ten past twelve", s => s.Minutes = 10), ChangeWeather(b, "Rain", 14),
            b.Add<AtClockTimeState>("Twenty minutes later", s => { s.Minutes = 20; s.TimeMode = AtClockTimeState.Mode.InTimeFromNow; }),
            ChangeWeather(b, "Clearing up", 17));
        var uploads = b.Add<WaitState>("Uploads day 1", w => { w.NumberOfActions = 2; w.CountDataChunksOnly = true; });
        FlowBuilder.Connect(talk, uploads);
        FlowBuilder.Connect(solved, b.Add<AddWaitActionsState>("One more upload", s => { s.WaitState = uploads; s.NumberOfActions = 1; }));
        FlowBuilder.Chain(talk, b.Add<RemainingWaitCountState>("No upload left", s => s.WaitState = uploads),
            b.Add<NewTickerReportState>("Uploads done", s => s.Text = UploadsDone));
    }
}
