using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slot maths SlotsEngine drives: a queue of paid or free spin tokens, the reels (one strip per
/// reel, numberOfRows symbols shown from a random stop), the paylines evaluated left to right with
/// wilds, scatters counted anywhere, and the payout of each spin. Line pays are in line bets
/// (bet level x machine price); scatter, feature and minigame prizes in total bets. The machines
/// with their own feature derive from it; the other machine types use the standard free spins.
/// </summary>
public class SlotMachine
{
	public enum MachineType
	{
		ReelsOne, Stacked, Tumble, BlazingSevens, FiveStar, Knight, Pyramid, Starburst, AtlantisCity,
		BirthdayParty, Plato, Werewolf, Casino, Chicken, FortunateWheel, WaysOne, MysteryStacks
	}

	public enum SpinType { NOTHING, NORMAL, FREESPIN, BONUS, RESPIN, TOURNAMENT }

	public const string SYMBOL_WILD = "WILD";
	public const string SYMBOL_SCATTER = "SCATTER";
	public const string SYMBOL_FREESPIN = "FREESPIN";
	public const string SYMBOL_MINIGAME = "MINIGAME";
	public const string SYMBOL_POWER = "POWER";

	// Row of each reel for every payline, top row 0.
	static readonly int[][] LINES =
	{
		new[]{1,1,1,1,1}, new[]{0,0,0,0,0}, new[]{2,2,2,2,2}, new[]{0,1,2,1,0}, new[]{2,1,0,1,2},
		new[]{0,0,1,2,2}, new[]{2,2,1,0,0}, new[]{1,0,0,0,1}, new[]{1,2,2,2,1}, new[]{1,0,1,2,1},
		new[]{1,2,1,0,1}, new[]{0,1,1,1,0}, new[]{2,1,1,1,2}, new[]{0,1,0,1,0}, new[]{2,1,2,1,2},
		new[]{1,1,0,1,1}, new[]{1,1,2,1,1}, new[]{0,0,2,0,0}, new[]{2,2,0,2,2}, new[]{0,2,0,2,0},
		new[]{2,0,2,0,2}, new[]{1,0,2,0,1}, new[]{1,2,0,2,1}, new[]{0,2,2,2,0}, new[]{2,0,0,0,2}
	};
	static readonly int[] MINIGAME_PRIZES = { 5, 8, 10, 15, 20, 25 };

	class Token
	{
		public SpinType type;
		public decimal betLevel;
	}
	readonly List<Token> tokens = new List<Token>();

	public MachineType type { get; private set; }
	public int numberOfReels = 5;
	public int numberOfRows = 3;
	public int numberOfLines;
	public int lineLevelSelection { get; private set; }
	public int[][] lineStrings;
	public decimal[] lineCreditValues;
	/// <summary>Symbols counted on each winning line (0 for no win), from reel 0.</summary>
	public int[] lineWinCounts;
	public List<string> allSymbols = new List<string>();

	protected string[][] reelStrips;
	protected Dictionary<string, int[]> payTable = new Dictionary<string, int[]>();
	protected int[] scatterPays = { 0, 0, 0, 2, 10, 50 };
	protected string[,] symbols;
	bool[,] winCells;

	public SpinType spinType { get; private set; }
	public decimal spinBetLevel { get; private set; }
	public decimal creditWinningsMult { get; protected set; }
	public decimal finalCreditPayout { get; private set; }
	public decimal minigameCreditValue { get; private set; }
	public decimal scatterCreditValue { get; private set; }
	/// <summary>Prizes of features triggered on this spin, paid with it.</summary>
	public decimal featureCreditValue;
	public bool bigWin { get; private set; }
	public bool freespinFeatureTriggered { get; private set; }
	public bool minigameFeatureTriggered { get; private set; }
	protected int freespinSymbolCount { get; private set; }
	/// <summary>Win multiplier of the running free spins.</summary>
	protected decimal freespinMult = 1;
	const decimal BIG_WIN_BETS = 10;

	long sampleSpins, sampleHits, sampleFreespinFeatures, sampleMinigames;
	decimal sampleBet, sampleWon, sampleMaxWin;

	public static SlotMachine CreateMachine(MachineType type)
	{
		switch (type)
		{
			case MachineType.FiveStar: return new FiveStarSlotMachine();
			case MachineType.Knight: return new KnightSlotMachine();
			case MachineType.Pyramid: return new PyramidSlotMachine();
			case MachineType.AtlantisCity: return new AtlantisSlotMachine();
			case MachineType.Chicken: return new ChickenSlotMachine();
		}
		SlotMachine m = new SlotMachine(type);
		m.Setup(20,
			new[] { SYMBOL_WILD, "01", "02", "03", "04", "05", "06", "07", "08", "09", SYMBOL_SCATTER, SYMBOL_FREESPIN, SYMBOL_MINIGAME },
			new[] { 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 1, 1, 1 },
			new[] { 150, 600, 3000 }, new[] { 60, 240, 1200 }, new[] { 45, 150, 750 }, new[] { 36, 120, 450 }, new[] { 30, 90, 300 },
			new[] { 24, 60, 240 }, new[] { 18, 45, 180 }, new[] { 15, 36, 150 }, new[] { 12, 30, 120 }, new[] { 9, 24, 90 });
		return m;
	}

	protected SlotMachine(MachineType type)
	{
		this.type = type;
		creditWinningsMult = 1;
	}

	/// <summary>
	/// Builds the machine: symbols with their count on each reel strip,
	/// and the 3, 4 and 5 of a kind pays of the first pays.Length symbols (the line symbols).
	/// </summary>
	protected void Setup(int lines, string[] syms, int[] counts, params int[][] pays)
	{
		numberOfLines = lines;
		lineLevelSelection = lines;
		lineStrings = new int[lines][];
		Array.Copy(LINES, lineStrings, lines);
		lineCreditValues = new decimal[lines];
		lineWinCounts = new int[lines];
		symbols = new string[numberOfReels, numberOfRows];
		winCells = new bool[numberOfReels, numberOfRows];
		for (int i = 0; i < pays.Length; i++)
		{
			payTable[syms[i]] = new[] { 0, 0, 0, pays[i][0], pays[i][1], pays[i][2] };
		}
		allSymbols.AddRange(syms);
		reelStrips = new string[numberOfReels][];
		for (int r = 0; r < numberOfReels; r++)
		{
			// Deals one of each symbol still left per round, so equal symbols are spread over the
			// strip; each reel starts the deal at another symbol.
			List<string> strip = new List<string>();
			int[] left = (int[])counts.Clone();
			bool any = true;
			while (any)
			{
				any = false;
				for (int k = 0; k < syms.Length; k++)
				{
					int s = (k + r * 2) % syms.Length;
					if (left[s] > 0)
					{
						strip.Add(syms[s]);
						left[s]--;
						any = true;
					}
				}
			}
			reelStrips[r] = strip.ToArray();
		}
		for (int r = 0; r < numberOfReels; r++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				symbols[r, row] = reelStrips[r][row];
			}
		}
	}

	#region tokens
	public void InsertToken(SpinType spin, decimal betLevel, int count)
	{
		for (int i = 0; i < count; i++)
		{
			Token t = new Token();
			t.type = spin;
			t.betLevel = betLevel;
			tokens.Add(t);
		}
	}

	/// <summary>Respins go first, then free spins, then the other tokens in the order inserted.</summary>
	int NextTokenIndex()
	{
		int index = tokens.FindIndex(t => t.type == SpinType.RESPIN);
		if (index < 0)
		{
			index = tokens.FindIndex(t => t.type == SpinType.FREESPIN);
		}
		if (index < 0 && tokens.Count > 0)
		{
			index = 0;
		}
		return index;
	}

	public SpinType NextToken()
	{
		int index = NextTokenIndex();
		return index < 0 ? SpinType.NOTHING : tokens[index].type;
	}

	public int GetTokenCount(SpinType spin)
	{
		int n = 0;
		foreach (Token t in tokens)
		{
			if (t.type == spin)
			{
				n++;
			}
		}
		return n;
	}
	#endregion

	#region bets and lines
	/// <summary>Base price of the machine set by SlotsEngine (LevelDefinition.price, 100 for high rollers).</summary>
	protected decimal priceMult
	{
		get
		{
			decimal p = SlotsEngine.Instance.machinePrice;
			return p > 0 ? p : 1;
		}
	}

	/// <summary>Credits that one bet level costs with every line played.</summary>
	public decimal betBaseMult
	{
		get { return numberOfLines * priceMult; }
	}

	public decimal PlayPriceForBetLevel(decimal betLevel)
	{
		return Math.Round(betLevel * priceMult * lineLevelSelection);
	}

	public decimal currentPlayPrice
	{
		get { return PlayPriceForBetLevel(SlotsEngine.Instance.betLevelSelection); }
	}

	public void SetLineLevel(int lines)
	{
		lineLevelSelection = Math.Max(1, Math.Min(lines, numberOfLines));
	}

	protected decimal spinLineBet
	{
		get { return spinBetLevel * priceMult; }
	}

	protected decimal spinTotalBet
	{
		get { return spinLineBet * lineLevelSelection; }
	}
	#endregion

	#region symbols
	public string GetSymbol(int reel, int row)
	{
		return symbols[reel, row];
	}

	public void SetSymbol(int reel, int row, string symbol)
	{
		symbols[reel, row] = symbol;
	}

	public bool IsLineSymbol(string symbol)
	{
		return payTable.ContainsKey(symbol);
	}

	protected virtual bool IsWild(string symbol)
	{
		return symbol == SYMBOL_WILD;
	}

	protected int CountSymbol(string symbol)
	{
		int n = 0;
		foreach (string s in symbols)
		{
			if (s == symbol)
			{
				n++;
			}
		}
		return n;
	}

	/// <summary>Puts the symbol on count random reels that do not show it yet.</summary>
	protected void PlaceOnReels(string symbol, int count)
	{
		List<int> reels = new List<int>();
		for (int r = 0; r < numberOfReels; r++)
		{
			bool has = false;
			for (int row = 0; row < numberOfRows; row++)
			{
				has |= symbols[r, row] == symbol;
			}
			if (!has)
			{
				reels.Add(r);
			}
		}
		for (int i = 0; i < count && reels.Count > 0; i++)
		{
			int k = SlotsRNGGod.rand.Next(reels.Count);
			symbols[reels[k], SlotsRNGGod.rand.Next(numberOfRows)] = symbol;
			reels.RemoveAt(k);
		}
	}

	public void AddScatter()
	{
		PlaceOnReels(SYMBOL_SCATTER, 3 - CountSymbol(SYMBOL_SCATTER));
	}

	public void AddFreespinScatter()
	{
		PlaceOnReels(SYMBOL_FREESPIN, 3 - CountSymbol(SYMBOL_FREESPIN));
	}

	public void AddMinigameScatter()
	{
		PlaceOnReels(SYMBOL_MINIGAME, 3 - CountSymbol(SYMBOL_MINIGAME));
	}

	/// <summary>Turns random other cells into wilds until count wilds show.</summary>
	public void SetWildCount(int count)
	{
		List<int> cells = new List<int>();
		for (int r = 0; r < numberOfReels; r++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				if (symbols[r, row] != SYMBOL_WILD)
				{
					cells.Add(r * numberOfRows + row);
				}
			}
		}
		for (int n = CountSymbol(SYMBOL_WILD); n < count && cells.Count > 0; n++)
		{
			int k = SlotsRNGGod.rand.Next(cells.Count);
			symbols[cells[k] / numberOfRows, cells[k] % numberOfRows] = SYMBOL_WILD;
			cells.RemoveAt(k);
		}
	}

	/// <summary>
	/// Puts a feature symbol on a random cell that holds a plain line symbol and is part of no win,
	/// so the tally stays as it is. False when there is no such cell.
	/// </summary>
	public bool AddGameFeatureSymbol(string symbol)
	{
		List<int> cells = new List<int>();
		for (int r = 0; r < numberOfReels; r++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				if (!winCells[r, row] && IsLineSymbol(symbols[r, row]) && !IsWild(symbols[r, row]))
				{
					cells.Add(r * numberOfRows + row);
				}
			}
		}
		if (cells.Count == 0)
		{
			return false;
		}
		int c = cells[SlotsRNGGod.rand.Next(cells.Count)];
		symbols[c / numberOfRows, c % numberOfRows] = symbol;
		return true;
	}
	#endregion

	#region spin
	/// <summary>Takes the next token and stops every reel at a random place, then tallies the result.</summary>
	public void RunMachineReelsSpinning()
	{
		int index = NextTokenIndex();
		if (index < 0)
		{
			spinType = SpinType.NOTHING;
			spinBetLevel = 0;
		}
		else
		{
			spinType = tokens[index].type;
			spinBetLevel = tokens[index].betLevel;
			tokens.RemoveAt(index);
		}

		SlotsEngine engine = SlotsEngine.Instance;
		creditWinningsMult = 1;
		if (spinType == SpinType.FREESPIN)
		{
			creditWinningsMult = freespinMult;
		}
		else if (spinType == SpinType.NORMAL && engine.power_up_active)
		{
			creditWinningsMult = engine.power_up_mult;
		}
		featureCreditValue = 0;
		minigameCreditValue = 0;
		finalCreditPayout = 0;
		bigWin = false;

		for (int r = 0; r < numberOfReels; r++)
		{
			string[] strip = reelStrips[r];
			int stop = SlotsRNGGod.rand.Next(strip.Length);
			for (int row = 0; row < numberOfRows; row++)
			{
				symbols[r, row] = strip[(stop + row) % strip.Length];
			}
		}
		PrepareReels();
		Tally();
	}

	/// <summary>Machine changes to the drawn reels before they are tallied (e.g. sticky wilds).</summary>
	protected virtual void PrepareReels()
	{
	}

	/// <summary>Evaluates the active lines and counts scatters on the symbols now on the reels.</summary>
	public void Tally()
	{
		Array.Clear(winCells, 0, winCells.Length);
		for (int i = 0; i < numberOfLines; i++)
		{
			lineCreditValues[i] = 0;
			lineWinCounts[i] = 0;
			if (i >= lineLevelSelection)
			{
				continue;
			}
			int count;
			int pay = EvaluateLine(lineStrings[i], out count);
			if (pay > 0)
			{
				lineCreditValues[i] = pay * spinLineBet;
				lineWinCounts[i] = count;
				for (int r = 0; r < count; r++)
				{
					winCells[r, lineStrings[i][r]] = true;
				}
			}
		}

		int scatters = CountSymbol(SYMBOL_SCATTER);
		freespinSymbolCount = CountSymbol(SYMBOL_FREESPIN);
		scatterCreditValue = scatterPays[Math.Min(scatters, scatterPays.Length - 1)] * spinTotalBet;
		freespinFeatureTriggered = FreespinsTriggered();
		minigameFeatureTriggered = CountSymbol(SYMBOL_MINIGAME) >= 3;
	}

	/// <summary>
	/// Pay of one line: the run from the first reel of one line symbol, wilds standing in for it, or
	/// the run of wilds alone when that pays more.
	/// </summary>
	int EvaluateLine(int[] rows, out int count)
	{
		string paying = null;
		int run = 0;
		int wildRun = 0;
		bool wildsOnly = true;
		for (int r = 0; r < numberOfReels; r++)
		{
			string s = symbols[r, rows[r]];
			if (IsWild(s))
			{
				run++;
				if (wildsOnly)
				{
					wildRun++;
				}
				continue;
			}
			wildsOnly = false;
			if (!IsLineSymbol(s) || (paying != null && s != paying))
			{
				break;
			}
			paying = s;
			run++;
		}
		int pay = paying == null ? 0 : Pay(paying, run);
		int wildPay = Pay(SYMBOL_WILD, wildRun);
		count = wildPay > pay ? wildRun : run;
		return Math.Max(pay, wildPay);
	}

	int Pay(string symbol, int count)
	{
		int[] pays;
		if (!payTable.TryGetValue(symbol, out pays))
		{
			return 0;
		}
		return pays[Math.Min(count, pays.Length - 1)];
	}

	protected virtual bool FreespinsTriggered()
	{
		return freespinSymbolCount >= 3;
	}

	/// <summary>
	/// Called once the reels stand: starts what the tally triggered (free spins, minigame prize,
	/// the machine's feature).
	/// </summary>
	public void RunMachineReelsStopped()
	{
		if (minigameFeatureTriggered)
		{
			minigameCreditValue = MINIGAME_PRIZES[SlotsRNGGod.rand.Next(MINIGAME_PRIZES.Length)] * spinTotalBet;
		}
		if (freespinFeatureTriggered)
		{
			TriggerFreespins();
		}
		FeatureStopped();
	}

	/// <summary>Standard free spins: 8, 12 or 20 for 3, 4 or 5 symbols, at 2x (3x for 4 or more) unless already running.</summary>
	protected virtual void TriggerFreespins()
	{
		if (spinType != SpinType.FREESPIN)
		{
			freespinMult = freespinSymbolCount >= 4 ? 3 : 2;
		}
		int spins = freespinSymbolCount >= 5 ? 20 : freespinSymbolCount == 4 ? 12 : 8;
		InsertToken(SpinType.FREESPIN, spinBetLevel, spins);
	}

	protected virtual void FeatureStopped()
	{
	}

	/// <summary>
	/// Sums the line and scatter wins times the win multiplier, adds feature and minigame prizes,
	/// caps bonus spins at what their run may still win, and records the spin for sampling.
	/// </summary>
	public void RunMachinePayout()
	{
		decimal lines = 0;
		for (int i = 0; i < numberOfLines; i++)
		{
			lines += lineCreditValues[i];
		}
		decimal total = (lines + scatterCreditValue) * creditWinningsMult + featureCreditValue + minigameCreditValue;
		total = Math.Floor(total);
		if (spinType == SpinType.BONUS)
		{
			SlotsEngine engine = SlotsEngine.Instance;
			total = Math.Max(0, Math.Min(total, engine.bonusSpinMaxWinnings - engine.bonusSpinWinnings));
			engine.bonusSpinWinnings += total;
		}
		finalCreditPayout = total;
		bigWin = total > 0 && total >= spinTotalBet * BIG_WIN_BETS;
		MachinePayout();

		sampleSpins++;
		if (spinType == SpinType.NORMAL)
		{
			sampleBet += spinTotalBet;
		}
		sampleWon += total;
		sampleMaxWin = Math.Max(sampleMaxWin, total);
		if (total > 0)
		{
			sampleHits++;
		}
		if (freespinFeatureTriggered)
		{
			sampleFreespinFeatures++;
		}
		if (minigameFeatureTriggered)
		{
			sampleMinigames++;
		}
	}

	protected virtual void MachinePayout()
	{
	}
	#endregion

	#region sampling
	public void ResetSampling()
	{
		sampleSpins = sampleHits = sampleFreespinFeatures = sampleMinigames = 0;
		sampleBet = sampleWon = sampleMaxWin = 0;
	}

	public void PrintSampling()
	{
		decimal rtp = sampleBet > 0 ? sampleWon / sampleBet * 100 : 0;
		Debug.Log(string.Format("[SlotMachine] {0} sampling: spins {1}, bet {2}, won {3}, return {4:0.00}%, hits {5}, max win {6}, free spin features {7}, minigames {8}",
			type, sampleSpins, sampleBet, sampleWon, rtp, sampleHits, sampleMaxWin, sampleFreespinFeatures, sampleMinigames));
	}
	#endregion

	/// <summary>n different values of the table in random order.</summary>
	protected static int[] Draw(int[] table, int n)
	{
		int[] t = (int[])table.Clone();
		for (int i = 0; i < n; i++)
		{
			int k = i + SlotsRNGGod.rand.Next(t.Length - i);
			int v = t[i];
			t[i] = t[k];
			t[k] = v;
		}
		int[] result = new int[n];
		Array.Copy(t, result, n);
		return result;
	}
}
