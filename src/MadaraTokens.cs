/*
 * Builds every display text for the Madara survivor and registers each one through Language.Add
 * under a key made of one shared prefix plus a suffix. Init runs AddEnglish and then AddSpanish.
 * The English pass adds each key once with no language code. The Spanish pass adds the same keys
 * once for each code in spanishLanguages. Texts are assembled by string interpolation from
 * MadaraStaticValues: P turns damage coefficients into whole percentages, and the ":0" format
 * rounds distances and times. If building any English text throws, Init stops before a single
 * Spanish text is added.
 */
using System;
using MadaraMod.Modules;

namespace MadaraMod.Survivors.Madara {
    /// <summary>
    /// Registers every Madara text token in English, then again under each Spanish language code.
    /// Most numbers in these texts are read from MadaraStaticValues, so both languages follow a
    /// balance change there. The few still typed as text (such as the dragon's 4% heal) must be
    /// edited by hand in both languages.
    /// </summary>
    public static class MadaraTokens {
        /// <summary>
        /// Multiplies a damage coefficient by 100 and formats it with no decimals and no "%" sign;
        /// the caller types the "%" after the hole. For example, 1.5 becomes 150 and prints "150".
        /// A coefficient of 0.024 becomes 2.4 and prints "2", so the fraction of a small
        /// coefficient is lost. The string uses the current culture, and a negative coefficient
        /// prints with a leading minus.
        /// </summary>
        static string P(float coefficient) => (100f * coefficient).ToString("0");

        /// <summary>
        /// This is the only way in from outside: AddEnglish and AddSpanish have no access modifier,
        /// so they are private to this class. Each call to Init runs both passes and adds every
        /// token again.
        /// </summary>
        public static void Init() {
            AddEnglish();
            // Runs only once AddEnglish has returned normally, so Spanish tokens exist only when
            // every English text was built without an exception.
            AddSpanish();
        }

        /// <summary>
        /// Adds each key once and passes no language code to Language.Add. Every suffix used here
        /// must also be used in AddSpanish, or that token has no Spanish text. Both passes cover
        /// the same 43 keys, and neither has a RINNEGAN_UTILITY pair.
        /// </summary>
        static void AddEnglish() {
            // The same literal is declared again in AddSpanish. A key is just prefix plus suffix,
            // so the two must match: with a different prefix in only one method, the two languages
            // would sit under different keys.
            string prefix = "QUANENIA_MADARA_";
            // Environment.NewLine is "\r\n" on Windows and "\n" elsewhere, so the exact characters
            // of the blurb depend on the platform it is built on.
            string nl = Environment.NewLine;

            // The "< ! >" tips each end in two line breaks, which leaves a blank line between
            // them. The threshold is the same meteorSecondAt that TengaiShinseiSkillDef checks in
            // code.
            string desc =
                "Madara fights crowds alone: the more enemies he hits, the bigger the sky he brings "
                + $"down on them.<color=#CCD3E0>{nl}{nl}"
                + $"< ! > Every enemy you hit is Dance: wade into the crowd with the gunbai before calling down Tengai Shinsei.{nl}{nl}"
                + $"< ! > Majestic Destroyer Flame is cast on the move: hold it to sweep the field with walls of fire.{nl}{nl}"
                + $"< ! > Uchiha Gaeshi stops what comes from the front and throws shots back, stronger.{nl}{nl}"
                + $"< ! > With {MadaraStaticValues.meteorSecondAt} Dance or more, a second meteor falls behind the first.{nl}{nl}"
                + $"< ! > Chakra control: hold Jump against a wall to run on it.{nl}{nl}";

            // NAME and SUBTITLE are fixed text with no values read from MadaraStaticValues.
            Language.Add(prefix + "NAME", "Madara");
            // desc is built once above and passed whole. Its only live value is meteorSecondAt,
            // which is printed as is, with no format.
            Language.Add(prefix + "DESCRIPTION", desc);
            Language.Add(prefix + "SUBTITLE", "The Ghost of the Uchiha");
            // The pieces of LORE are joined with no separator, so every piece before the last must
            // end in a space to keep its words apart from the next piece.
            Language.Add(prefix + "LORE", "Founder of the Leaf alongside Hashirama, and then its enemy. "
                + "Brought back from the dead by the Edo Tensei in the middle of a war, he walked alone into "
                + "an army of thousands and asked them for a dance.");
            // Both outro texts open with two dots, and AddSpanish keeps the same opening for its
            // two versions.
            Language.Add(prefix + "OUTRO_FLAVOR", "..and so Madara left, the battlefield silent behind him.");
            Language.Add(prefix + "OUTRO_FAILURE", "..and so Madara fell, a dream left unfinished.");

            // The passive's description is the only text that prints danceMax and danceHold, so it
            // is the only tooltip that changes when the Dance cap or hold time changes.
            Language.Add(prefix + "PASSIVE_NAME", "Dance With Me");
            // The cap of 60, the 3 s delay before Dance ebbs, and the threshold of 20 are read from
            // danceMax, danceHold and meteorSecondAt. danceHold with ":0" prints "3".
            Language.Add(prefix + "PASSIVE_DESCRIPTION",
                $"Every hit of your attacks, and every blow or shot <style=cIsUtility>Uchiha Gaeshi</style> "
                + $"stops, gives you <style=cIsDamage>Dance</style> (up to {MadaraStaticValues.danceMax}). "
                + $"It stays while you keep fighting; {MadaraStaticValues.danceHold:0}s without a hit "
                + $"and it ebbs away. "
                + $"<style=cIsDamage>Tengai Shinsei</style> grows with it and, with {MadaraStaticValues.meteorSecondAt} or "
                + $"more, spends it all on a second meteor.");

            // gustDamage and gustReach describe the wind on the last swing. They are separate from
            // gaeshiGustDamage and gaeshiGustReach, which describe Uchiha Gaeshi's own gust below,
            // so changing one pair leaves the other text as it was. diveRadius is rounded by ":0"
            // like the other distances.
            Language.Add(prefix + "PRIMARY_NAME", "Gunbai and Chain");
            // Reads only the first value of each swing's row in swingDamage. swingDamage needs at
            // least four rows with at least one entry each, or Init throws
            // IndexOutOfRangeException. The "2x" before the third swing is typed by hand and
            // assumes that swing hits twice for the same value. P(gustDamage) and P(diveDamage)
            // print "200" and "650".
            Language.Add(prefix + "PRIMARY_DESCRIPTION",
                $"Swing the gunbai on its chain: flung along the ground for "
                + $"<style=cIsDamage>{P(MadaraStaticValues.swingDamage[0][0])}%</style>, whirled round you "
                + $"for <style=cIsDamage>{P(MadaraStaticValues.swingDamage[1][0])}%</style>, swung wide twice "
                + $"for <style=cIsDamage>2x{P(MadaraStaticValues.swingDamage[2][0])}%</style>, and brought "
                + $"down for <style=cIsDamage>{P(MadaraStaticValues.swingDamage[3][0])}%</style> "
                + $"with <style=cIsUtility>Uchiha Gaeshi's wind</style>: <style=cIsDamage>"
                + $"{P(MadaraStaticValues.gustDamage)}%</style> to everything up to "
                + $"{MadaraStaticValues.gustReach:0}m ahead, <style=cIsUtility>knocking it back</style>. "
                + $"Looking down in the air: <style=cIsDamage>dive</style> and bring it down for "
                + $"<style=cIsDamage>{P(MadaraStaticValues.diveDamage)}%</style> in {MadaraStaticValues.diveRadius:0}m.");

            // fireExtraWaves is printed with no format, so it appears exactly as its type formats
            // it: an int 3 reads "3 more walls", and a fractional float would show its decimals.
            // fireWidth and fireScreenWidth are separate values for the two fire shapes the text
            // names.
            Language.Add(prefix + "SECONDARY_NAME", "Fire Release: Majestic Destroyer Flame");
            // Float holes with the ":0" format print whole numbers: fireWidth gives "14".
            Language.Add(prefix + "SECONDARY_DESCRIPTION",
                $"<style=cIsDamage>Ignite</style>. "
                + $"Blow a <style=cIsDamage>wall of fire {MadaraStaticValues.fireWidth:0}m wide</style> "
                + $"that races {MadaraStaticValues.fireRange:0}m ahead, burning everything it passes for "
                + $"<style=cIsDamage>{P(MadaraStaticValues.fireDamage)}%</style>. "
                + $"<style=cIsUtility>Hold</style> to keep blowing: up to "
                + $"{MadaraStaticValues.fireExtraWaves} more walls where you aim, "
                + $"<style=cIsDamage>{P(MadaraStaticValues.fireExtraDamage)}%</style> each. "
                + $"Aimed up or blown in the air, it opens into a "
                + $"<style=cIsDamage>screen of fire {MadaraStaticValues.fireScreenWidth:0}m across</style> "
                + $"instead. Cast on the move; it recharges once you stop blowing.");

            // gaeshiMaxHold and gaeshiStrideDuration are rounded to whole seconds by ":0". A hold
            // of 2.4 would print "2s", so a fractional time can read shorter than it is.
            Language.Add(prefix + "UTILITY_NAME", "Uchiha Gaeshi");
            // gaeshiStrideSpeed * 100f with ":0" turns the 0.3 speed bonus into "30", which reads
            // as "+30%". Two different 2s appear: gaeshiMaxHold as seconds held, and
            // gaeshiReflectMultiplier as the reflect multiplier (the Spanish text spells it out as
            // "el doble").
            Language.Add(prefix + "UTILITY_DESCRIPTION",
                $"Raise the gunbai for up to {MadaraStaticValues.gaeshiMaxHold:0}s: "
                + $"<style=cIsUtility>every attack from the front is stopped</style>, and shots are "
                + $"<style=cIsDamage>turned back at {MadaraStaticValues.gaeshiReflectMultiplier:0}x their damage</style>. "
                + $"Lowering it throws a gust: <style=cIsDamage>{P(MadaraStaticValues.gaeshiGustDamage)}%</style>, "
                + $"<style=cIsUtility>knocking back</style> everything up to "
                + $"{MadaraStaticValues.gaeshiGustReach:0}m ahead. "
                + $"<style=cIsDamage>Everything it stopped makes the wave stronger, wider and further-reaching</style> "
                + $"(stunning when it took a lot). "
                + $"Then the wind carries you: "
                + $"<style=cIsUtility>+{MadaraStaticValues.gaeshiStrideSpeed * 100f:0}% movement speed</style> "
                + $"for {MadaraStaticValues.gaeshiStrideDuration:0}s.");

            // In this text, meteorSmallCooldown is the only duration, and ":0" rounds it, so 7.6
            // would show "8s". "Twice its size" for the second meteor is typed words, not a value
            // read from MadaraStaticValues.
            Language.Add(prefix + "SPECIAL_NAME", "Tengai Shinsei");
            // ":0" rounds meteorRadius, so the tooltip says "11". P(meteorDamagePerDance) prints
            // "2", which reads as +2% per Dance.
            Language.Add(prefix + "SPECIAL_DESCRIPTION",
                $"Mark where it falls (a circle on the ground; <style=cIsUtility>Special or Primary</style> drops it, "
                + $"Utility cancels), and a <style=cIsDamage>meteor</style> crashes there: "
                + $"<style=cIsDamage>{P(MadaraStaticValues.meteorDamage)}%</style> in "
                + $"{MadaraStaticValues.meteorRadius:0}m, "
                + $"<style=cIsDamage>+{P(MadaraStaticValues.meteorDamagePerDance)}%</style> damage and a bigger "
                + $"crash for each <style=cIsDamage>Dance</style>, which you <style=cIsUtility>keep</style>; "
                + $"it recharges in {MadaraStaticValues.meteorSmallCooldown:0}s. "
                + $"With <style=cIsDamage>{MadaraStaticValues.meteorSecondAt} Dance</style> or more, a "
                + $"<style=cIsDamage>second meteor twice its size</style> crashes onto the first, "
                + $"spending all your Dance.");

            // The skin keys use two patterns: DEFAULT_SKIN has no _NAME suffix, while
            // ROBE_SKIN_NAME and BARE_SKIN_NAME have one. Lookups must use these exact spellings,
            // and AddSpanish repeats them.
            Language.Add(prefix + "DEFAULT_SKIN", "Reanimated");
            Language.Add(prefix + "ROBE_SKIN_NAME", "Black Robe");
            Language.Add(prefix + "BARE_SKIN_NAME", "Hashirama's Cells");

            // enterThreshold is printed as is before a typed "%", unlike the P values, so it must
            // be held in percent units. A value of 20 reads "20%", while 0.2 would read "0%". The
            // two armor values are rounded by ":0", with the "+" typed in front.
            Language.Add(prefix + "SUSANOO_NAME", "Susanoo");
            // The 20% gauge mark and mastery level 20 are their own constants (enterThreshold and
            // perfectLevel), apart from the 20-Dance meteor threshold. Changing one does not change
            // the others.
            Language.Add(prefix + "SUSANOO_DESCRIPTION",
                $"Every <style=cIsDamage>Dance</style> fills its gauge. From {MadaraStaticValues.enterThreshold:0}%: "
                + $"awaken the <style=cIsUtility>Rinnegan</style> (+{MadaraStaticValues.susanooArmor:0} armor) with its own skills: "
                + $"Wood Release bursting out of the ground, the Susanoo's hand and the Wood Dragon. "
                + $"From <style=cIsUtility>mastery level {MadaraStaticValues.perfectLevel}</style> it is the "
                + $"<style=cIsDamage>Perfect Susanoo</style>: you become it (+{MadaraStaticValues.perfectArmor:0} armor), riding inside it. "
                + $"Letting it go early turns what's left into Dance; run it dry and <style=cIsHealth>the dance is over: all your Dance is lost</style>.");

            Language.Add(prefix + "SUSANOO_PRIMARY_NAME", "Susanoo: Bone Arms");
            // armDamage is read at indices 0 to 3, as are woodDamage and perfectDamage below. An
            // array with fewer than four entries throws IndexOutOfRangeException while this text
            // is built. A longer array does not throw, but only its first four entries appear,
            // which matches the typed "Four blows".
            Language.Add(prefix + "SUSANOO_PRIMARY_DESCRIPTION",
                $"Four blows: the Susanoo's arms swing its sword beside you, up to {MadaraStaticValues.armReach:0}m: "
                + $"<style=cIsDamage>{P(MadaraStaticValues.armDamage[0])}%</style>, "
                + $"<style=cIsDamage>{P(MadaraStaticValues.armDamage[1])}%</style>, "
                + $"<style=cIsDamage>{P(MadaraStaticValues.armDamage[2])}%</style> and "
                + $"<style=cIsDamage>{P(MadaraStaticValues.armDamage[3])}%</style>.");

            Language.Add(prefix + "SUSANOO_SECONDARY_NAME", "Susanoo: Half Body");
            // halfReachLength and halfFlightLength are printed separately. The text presents the
            // flight length as distance added beyond the reach ("m more"), not as a total.
            Language.Add(prefix + "SUSANOO_SECONDARY_DESCRIPTION",
                $"The Susanoo's half body rises and its sword reaches {MadaraStaticValues.halfReachLength:0}m ahead: "
                + $"<style=cIsDamage>{P(MadaraStaticValues.halfReachDamage)}%</style>. "
                + $"Its blade flies on {MadaraStaticValues.halfFlightLength:0}m more, cutting all in its way: "
                + $"<style=cIsDamage>{P(MadaraStaticValues.halfFlightDamage)}%</style>.");

            Language.Add(prefix + "SUSANOO_UTILITY_NAME", "Susanoo: Grasp");
            // grabSpinRadius is the only distance in this text. "Stunning", the full turn and the
            // pull have no value behind them.
            Language.Add(prefix + "SUSANOO_UTILITY_DESCRIPTION",
                $"<style=cIsDamage>Stunning</style>. The Susanoo's arm sweeps a whole turn round you: everything "
                + $"within {MadaraStaticValues.grabSpinRadius:0}m takes "
                + $"<style=cIsDamage>{P(MadaraStaticValues.grabDamage)}%</style> and is "
                + $"<style=cIsUtility>pulled in close to you</style>.");

            Language.Add(prefix + "SUSANOO_SPECIAL_NAME", "Yasaka Magatama");
            // magatamaCount is printed with no format. magatamaDamage is given per magatama, so
            // the text never shows a total for several hits on one target.
            Language.Add(prefix + "SUSANOO_SPECIAL_DESCRIPTION",
                $"The half Susanoo throws {MadaraStaticValues.magatamaCount} <style=cIsDamage>magatama</style> at the enemies "
                + $"ahead: <style=cIsDamage>{P(MadaraStaticValues.magatamaDamage)}%</style> each in "
                + $"{MadaraStaticValues.magatamaRadius:0}m. Your <style=cIsDamage>Dance</style> is kept for Tengai Shinsei.");

            Language.Add(prefix + "RINNEGAN_PRIMARY_NAME", "Rinnegan: Wood Release");
            // Under the four-index rule, woodDamage[0] to [3] map in order to the single root, the
            // two roots, the spike and the thicket. rootLength appears only in the first blow's
            // wording.
            Language.Add(prefix + "RINNEGAN_PRIMARY_DESCRIPTION",
                $"Four blows, the wood bursting out of the ground: a root lashing {MadaraStaticValues.rootLength:0}m ahead "
                + $"<style=cIsDamage>{P(MadaraStaticValues.woodDamage[0])}%</style>, two roots "
                + $"<style=cIsDamage>{P(MadaraStaticValues.woodDamage[1])}%</style>, "
                + $"a spike under the enemy you aim at that throws it up "
                + $"<style=cIsDamage>{P(MadaraStaticValues.woodDamage[2])}%</style>, and a thicket that "
                + $"<style=cIsUtility>roots</style> what it catches "
                + $"<style=cIsDamage>{P(MadaraStaticValues.woodDamage[3])}%</style>. In the air, a root along your aim.");

            Language.Add(prefix + "RINNEGAN_SECONDARY_NAME", "Fire Release: Great Dragon Fire");
            // The count "3" in "3 flames" is typed in both languages, while goryukaPillarDamage is
            // read from MadaraStaticValues. Changing how many pillars there are means editing both
            // strings.
            Language.Add(prefix + "RINNEGAN_SECONDARY_DESCRIPTION",
                $"Blow a great ball of fire at the enemy you aim at (up to {MadaraStaticValues.goryukaRange:0}m): "
                + $"<style=cIsDamage>{P(MadaraStaticValues.goryukaDamage)}%</style> in {MadaraStaticValues.goryukaRadius:0}m, "
                + $"<style=cIsDamage>igniting</style>. "
                + $"It scatters 3 flames that roar up as pillars of fire: "
                + $"<style=cIsDamage>{P(MadaraStaticValues.goryukaPillarDamage)}%</style> each. Also in the air.");

            Language.Add(prefix + "RINNEGAN_SPECIAL_NAME", "Wood Release: Wood Dragon");
            // The heal is formatted from the literal 4f, so ":0" always prints "4", whatever the
            // dragon values in MadaraStaticValues hold.
            Language.Add(prefix + "RINNEGAN_SPECIAL_DESCRIPTION",
                $"The Wood Dragon bursts out behind you and coils round the enemy you aim at "
                + $"(up to {MadaraStaticValues.dragonRange:0}m): bite <style=cIsDamage>{P(MadaraStaticValues.dragonDamage)}%</style>, "
                + $"squeeze <style=cIsDamage>{P(MadaraStaticValues.dragonCrushDamage)}%</style>. "
                + $"It drinks their chakra: <style=cIsHealing>heal "
                + $"{4f:0}%</style> for each enemy squeezed.");

            Language.Add(prefix + "PERFECT_PRIMARY_NAME", "Perfect Susanoo: Blades");
            // perfectDamage follows the same four-entry rule. perfectReach is one distance shared
            // by all four sweeps.
            Language.Add(prefix + "PERFECT_PRIMARY_DESCRIPTION",
                $"Four sweeps of its wing-blades, up to {MadaraStaticValues.perfectReach:0}m round you: "
                + $"<style=cIsDamage>{P(MadaraStaticValues.perfectDamage[0])}%</style>, "
                + $"<style=cIsDamage>{P(MadaraStaticValues.perfectDamage[1])}%</style>, "
                + $"<style=cIsDamage>{P(MadaraStaticValues.perfectDamage[2])}%</style> and "
                + $"<style=cIsDamage>{P(MadaraStaticValues.perfectDamage[3])}%</style>.");

            Language.Add(prefix + "PERFECT_SECONDARY_NAME", "Perfect Susanoo: Giant Magatama");
            // bigMagatamaCount, bigMagatamaDamage and bigMagatamaRadius are separate from the half
            // Susanoo's magatama values, so the two magatama texts change independently.
            Language.Add(prefix + "PERFECT_SECONDARY_DESCRIPTION",
                $"It throws {MadaraStaticValues.bigMagatamaCount} huge <style=cIsDamage>magatama</style>: "
                + $"<style=cIsDamage>{P(MadaraStaticValues.bigMagatamaDamage)}%</style> each in "
                + $"{MadaraStaticValues.bigMagatamaRadius:0}m. Also in the air.");

            Language.Add(prefix + "PERFECT_UTILITY_NAME", "Perfect Susanoo: Flight");
            // flightTime is rounded to whole seconds. Landing on a second use and climbing with
            // Jump are typed text only.
            Language.Add(prefix + "PERFECT_UTILITY_DESCRIPTION",
                $"It <style=cIsUtility>leaps forward already flying</style>, throwing back everything round it for "
                + $"<style=cIsDamage>{P(MadaraStaticValues.takeoffDamage)}%</style>, and "
                + $"<style=cIsUtility>flies</style> for {MadaraStaticValues.flightTime:0}s where you aim "
                + $"(Jump climbs). Use it again to land.");

            Language.Add(prefix + "PERFECT_SPECIAL_NAME", "Mountain-Splitting Cut");
            // cutLength describes only the ground cut; the flying crescent, used when aiming up or
            // in the air, has no value in the text. This is the last English text, and Init goes
            // on to AddSpanish once this method returns.
            Language.Add(prefix + "PERFECT_SPECIAL_DESCRIPTION",
                $"Its chakra rises into a blade of light, then a cut runs along the ground in a straight line, "
                + $"slicing it open for {MadaraStaticValues.cutLength:0}m: "
                + $"<style=cIsDamage>{P(MadaraStaticValues.cutDamage)}%</style> to everything in its way, the "
                + $"ground erupting behind it. "
                + $"Aimed up or swung in the air, its <style=cIsDamage>crescent flies along your aim</style> instead, "
                + $"cutting through what it passes. Your <style=cIsDamage>Dance</style> is kept for Tengai Shinsei.");
        }

        /// <summary>
        /// Mirrors AddEnglish key for key. Each text is added under every code in spanishLanguages,
        /// so all Spanish variants share one translation. Both languages read the same values
        /// from MadaraStaticValues.
        /// </summary>
        static void AddSpanish() {
            // Must stay identical to the English prefix, because the Spanish texts are found only
            // under the same keys.
            string prefix = "QUANENIA_MADARA_";
            string nl = Environment.NewLine;

            // Keeps the same tip layout as the English blurb, including the meteorSecondAt Dance
            // threshold.
            string desc =
                "Madara pelea solo contra multitudes: cuantos más enemigos golpea, más grande es el cielo "
                + $"que les hace caer encima.<color=#CCD3E0>{nl}{nl}"
                + $"< ! > Cada enemigo que golpeas es Danza: métete entre la multitud con el gunbai antes de "
                + $"invocar el Tengai Shinsei.{nl}{nl}"
                + $"< ! > El Gōka Mekkyaku se lanza sin pararte: mantenlo para barrer el campo con muros de fuego.{nl}{nl}"
                + $"< ! > El Uchiha Gaeshi detiene lo que llega de frente y devuelve los proyectiles, más fuertes.{nl}{nl}"
                + $"< ! > Con {MadaraStaticValues.meteorSecondAt} de Danza o más, cae un segundo meteorito detrás del primero.{nl}{nl}"
                + $"< ! > Control del chakra: mantén Saltar contra una pared para correr por ella.{nl}{nl}";

            // spanishLanguages is a static readonly field, so it is initialized before its first
            // use here, even though it is declared below. The loop body repeats every Add for each
            // code, so with two codes each of the 43 keys is added twice, for 86 calls in all.
            foreach (string l in spanishLanguages) {
                // Texts that are the same in both languages (NAME, Uchiha Gaeshi, Tengai Shinsei,
                // Susanoo) are still added for each code, so each Spanish code holds all 43 keys.
                Language.Add(prefix + "NAME", "Madara", l);
                Language.Add(prefix + "DESCRIPTION", desc, l);
                Language.Add(prefix + "SUBTITLE", "El fantasma de los Uchiha", l);
                Language.Add(prefix + "LORE",
                    "Fundó la Hoja junto a Hashirama y después fue su enemigo. "
                    + "Devuelto a la vida con el Edo Tensei en plena guerra, se plantó solo ante un ejército "
                    + "de miles y les pidió un baile.", l);
                Language.Add(prefix + "OUTRO_FLAVOR",
                    "..y así se fue Madara, con el campo de batalla en silencio a su espalda.", l);
                Language.Add(prefix + "OUTRO_FAILURE",
                    "..y así cayó Madara, con un sueño sin terminar.", l);

                Language.Add(prefix + "PASSIVE_NAME", "¡Baila conmigo!", l);
                // Spanish writes units with a space ("3 s", "14 m") where English writes "3s" and
                // "14m". This holds for every time and distance below.
                Language.Add(prefix + "PASSIVE_DESCRIPTION",
                    $"Cada golpe de tus ataques, y cada golpe o proyectil que pare el "
                    + $"<style=cIsUtility>Uchiha Gaeshi</style>, te da <style=cIsDamage>Danza</style> "
                    + $"(hasta {MadaraStaticValues.danceMax}). Se mantiene mientras sigas peleando; "
                    + $"{MadaraStaticValues.danceHold:0} s sin golpear y se va perdiendo. "
                    + $"El <style=cIsDamage>Tengai Shinsei</style> crece con ella y, con {MadaraStaticValues.meteorSecondAt} "
                    + $"o más, la gasta toda en un segundo meteorito.", l);

                Language.Add(prefix + "PRIMARY_NAME", "Gunbai y cadena", l);
                // Reads the same swingDamage cells as English. A short row or array therefore
                // throws in AddEnglish first, and this line is never reached.
                Language.Add(prefix + "PRIMARY_DESCRIPTION",
                    $"Golpea con el gunbai atado a su cadena: lanzado a ras de suelo por "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.swingDamage[0][0])}%</style>, girando a tu "
                    + $"alrededor por <style=cIsDamage>{P(MadaraStaticValues.swingDamage[1][0])}%</style>, "
                    + $"dos barridos amplios por <style=cIsDamage>2x{P(MadaraStaticValues.swingDamage[2][0])}%"
                    + $"</style> y un golpe de arriba abajo por "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.swingDamage[3][0])}%</style> "
                    + $"con el <style=cIsUtility>viento del Uchiha Gaeshi</style>: <style=cIsDamage>"
                    + $"{P(MadaraStaticValues.gustDamage)}%</style> a todo lo que haya hasta "
                    + $"{MadaraStaticValues.gustReach:0} m por delante, <style=cIsUtility>empujándolo</style>. "
                    + $"Mirando abajo en el aire: <style=cIsDamage>picado</style> con el gunbai por "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.diveDamage)}%</style> en "
                    + $"{MadaraStaticValues.diveRadius:0} m.", l);

                Language.Add(prefix + "SECONDARY_NAME", "Katon: Gōka Mekkyaku", l);
                Language.Add(prefix + "SECONDARY_DESCRIPTION",
                    $"<style=cIsDamage>Incendia</style>. "
                    + $"Escupe un <style=cIsDamage>muro de fuego de {MadaraStaticValues.fireWidth:0} m "
                    + $"de ancho</style> que avanza {MadaraStaticValues.fireRange:0} m y quema todo a "
                    + $"su paso por "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.fireDamage)}%</style>. "
                    + $"<style=cIsUtility>Mantén</style> para seguir soplando: hasta "
                    + $"{MadaraStaticValues.fireExtraWaves} muros más hacia donde apuntes, "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.fireExtraDamage)}%</style> cada uno. "
                    + $"Apuntando hacia arriba o en el aire, se abre en una "
                    + $"<style=cIsDamage>pantalla de fuego de {MadaraStaticValues.fireScreenWidth:0} m"
                    + $"</style>. Se lanza sin pararte; se recarga cuando dejas de soplar.", l);

                Language.Add(prefix + "UTILITY_NAME", "Uchiha Gaeshi", l);
                // The reflect multiplier is not read here: "el doble de daño" is typed, so a
                // gaeshiReflectMultiplier other than 2 changes only the English text.
                Language.Add(prefix + "UTILITY_DESCRIPTION",
                    $"Levanta el gunbai hasta {MadaraStaticValues.gaeshiMaxHold:0} s: "
                    + $"<style=cIsUtility>detiene todo ataque que llegue de frente</style> y "
                    + $"<style=cIsDamage>devuelve los proyectiles con el doble de daño</style>. "
                    + $"Al bajarlo lanza una ráfaga: <style=cIsDamage>{P(MadaraStaticValues.gaeshiGustDamage)}%"
                    + $"</style>, <style=cIsUtility>empujando</style> todo lo que haya hasta "
                    + $"{MadaraStaticValues.gaeshiGustReach:0} m por delante. "
                    + $"<style=cIsDamage>Todo lo que paró hace la onda más fuerte, ancha y lejana</style> "
                    + $"(aturde si paró mucho). "
                    + $"Después el viento te lleva: <style=cIsUtility>+"
                    + $"{MadaraStaticValues.gaeshiStrideSpeed * 100f:0}% de velocidad de movimiento"
                    + $"</style> durante {MadaraStaticValues.gaeshiStrideDuration:0} s.", l);

                Language.Add(prefix + "SPECIAL_NAME", "Tengai Shinsei", l);
                // "El doble de grande" is typed, like the English "twice its size". Only
                // meteorSecondAt ties this text to the threshold used in code.
                Language.Add(prefix + "SPECIAL_DESCRIPTION",
                    $"Marca dónde cae (un círculo en el suelo; <style=cIsUtility>Especial o Principal</style> "
                    + $"lo suelta, Utilidad lo cancela) y un <style=cIsDamage>meteorito</style> se estrella "
                    + $"ahí: <style=cIsDamage>{P(MadaraStaticValues.meteorDamage)}%</style> en "
                    + $"{MadaraStaticValues.meteorRadius:0} m, <style=cIsDamage>"
                    + $"+{P(MadaraStaticValues.meteorDamagePerDance)}%</style> de daño y un impacto más grande "
                    + $"por cada <style=cIsDamage>Danza</style>, que <style=cIsUtility>conservas</style>; "
                    + $"se recarga en {MadaraStaticValues.meteorSmallCooldown:0} s. "
                    + $"Con <style=cIsDamage>{MadaraStaticValues.meteorSecondAt} de Danza</style> o más, "
                    + $"<style=cIsDamage>un segundo meteorito el doble de grande</style> se estrella sobre "
                    + $"el primero y gasta toda tu Danza.", l);

                Language.Add(prefix + "DEFAULT_SKIN", "Reanimado", l);
                Language.Add(prefix + "ROBE_SKIN_NAME", "Túnica negra", l);
                Language.Add(prefix + "BARE_SKIN_NAME", "Células de Hashirama", l);

                Language.Add(prefix + "SUSANOO_NAME", "Susanoo", l);
                // enterThreshold is again printed before a typed "%", so the Spanish text follows
                // the same percent-units rule as the English one.
                Language.Add(prefix + "SUSANOO_DESCRIPTION",
                    $"Cada <style=cIsDamage>Danza</style> llena su barra. Desde el "
                    + $"{MadaraStaticValues.enterThreshold:0}%: despierta el "
                    + $"<style=cIsUtility>Rinnegan</style> (+{MadaraStaticValues.susanooArmor:0} de armadura) "
                    + $"con sus propias habilidades: la madera que brota del suelo, la mano del Susanoo y el "
                    + $"Dragón de Madera. "
                    + $"Desde el <style=cIsUtility>nivel {MadaraStaticValues.perfectLevel} de maestría"
                    + $"</style> es el <style=cIsDamage>Susanoo Perfecto</style>: te conviertes en él (+"
                    + $"{MadaraStaticValues.perfectArmor:0} de armadura), montado en su pecho. Si lo sueltas "
                    + $"antes, lo que quede se convierte en Danza; si se agota, "
                    + $"<style=cIsHealth>se acabó el baile: pierdes toda la Danza</style>.", l);

                Language.Add(prefix + "SUSANOO_PRIMARY_NAME", "Susanoo: brazos de hueso", l);
                // The indices 0 to 3 here match the English text, as they do for woodDamage and
                // perfectDamage below.
                Language.Add(prefix + "SUSANOO_PRIMARY_DESCRIPTION",
                    $"Cuatro golpes: los brazos del Susanoo blanden su espada a tu lado, hasta "
                    + $"{MadaraStaticValues.armReach:0} m: "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.armDamage[0])}%</style>, "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.armDamage[1])}%</style>, "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.armDamage[2])}%</style> y "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.armDamage[3])}%</style>.", l);

                Language.Add(prefix + "SUSANOO_SECONDARY_NAME", "Susanoo: medio cuerpo", l);
                Language.Add(prefix + "SUSANOO_SECONDARY_DESCRIPTION",
                    $"El medio cuerpo del Susanoo se alza y su espada alcanza "
                    + $"{MadaraStaticValues.halfReachLength:0} m por delante: "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.halfReachDamage)}%</style>. "
                    + $"Su hoja sigue volando {MadaraStaticValues.halfFlightLength:0} m más, cortando todo a "
                    + $"su paso: <style=cIsDamage>"
                    + $"{P(MadaraStaticValues.halfFlightDamage)}%</style>.", l);

                Language.Add(prefix + "SUSANOO_UTILITY_NAME", "Susanoo: agarre", l);
                Language.Add(prefix + "SUSANOO_UTILITY_DESCRIPTION",
                    $"<style=cIsDamage>Aturde</style>. El brazo del Susanoo da una vuelta entera a tu "
                    + $"alrededor: todo lo que haya a {MadaraStaticValues.grabSpinRadius:0} m recibe "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.grabDamage)}%</style> y es "
                    + $"<style=cIsUtility>atraído hasta ti</style>.", l);

                Language.Add(prefix + "SUSANOO_SPECIAL_NAME", "Yasaka no Magatama", l);
                Language.Add(prefix + "SUSANOO_SPECIAL_DESCRIPTION",
                    $"El medio Susanoo lanza {MadaraStaticValues.magatamaCount} <style=cIsDamage>magatama"
                    + $"</style> a los enemigos de delante: <style=cIsDamage>"
                    + $"{P(MadaraStaticValues.magatamaDamage)}%</style> cada uno en "
                    + $"{MadaraStaticValues.magatamaRadius:0} m. Tu <style=cIsDamage>Danza</style> se guarda "
                    + $"para el Tengai Shinsei.", l);

                Language.Add(prefix + "RINNEGAN_PRIMARY_NAME", "Rinnegan: Mokuton", l);
                Language.Add(prefix + "RINNEGAN_PRIMARY_DESCRIPTION",
                    $"Cuatro golpes, la madera brota del suelo: una raíz que azota "
                    + $"{MadaraStaticValues.rootLength:0} m por delante "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.woodDamage[0])}%</style>, dos raíces "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.woodDamage[1])}%</style>, "
                    + $"una estaca bajo el enemigo que apuntas que lo lanza arriba "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.woodDamage[2])}%</style> y un matorral que "
                    + $"<style=cIsUtility>enraíza</style> lo que atrapa "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.woodDamage[3])}%</style>. "
                    + $"En el aire, una raíz hacia la mira.", l);

                Language.Add(prefix + "RINNEGAN_SECONDARY_NAME", "Katon: Gōryūka", l);
                // "3 llamas" is literal, like the English "3 flames", so the pillar count is fixed
                // in both languages.
                Language.Add(prefix + "RINNEGAN_SECONDARY_DESCRIPTION",
                    $"Escupe una gran bola de fuego al enemigo que apuntas (hasta "
                    + $"{MadaraStaticValues.goryukaRange:0} m): <style=cIsDamage>"
                    + $"{P(MadaraStaticValues.goryukaDamage)}%</style> en "
                    + $"{MadaraStaticValues.goryukaRadius:0} m, <style=cIsDamage>quema</style>. "
                    + $"Se parte en 3 llamas que estallan en pilares de "
                    + $"fuego: <style=cIsDamage>"
                    + $"{P(MadaraStaticValues.goryukaPillarDamage)}%</style> cada uno. También en el aire.", l);

                Language.Add(prefix + "RINNEGAN_SPECIAL_NAME", "Mokuton: Dragón de Madera", l);
                // Repeats the literal 4f from the English text, so both languages print "4" until
                // both strings are edited.
                Language.Add(prefix + "RINNEGAN_SPECIAL_DESCRIPTION",
                    $"El Dragón de Madera sale del suelo detrás de ti y se enrosca al enemigo que apuntas "
                    + $"(hasta {MadaraStaticValues.dragonRange:0} m): mordisco "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.dragonDamage)}%</style>, apretón "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.dragonCrushDamage)}%</style>. "
                    + $"Absorbe su chakra: <style=cIsHealing>te curas un "
                    + $"{4f:0}%</style> por cada enemigo que aprieta.", l);

                Language.Add(prefix + "PERFECT_PRIMARY_NAME", "Susanoo Perfecto: alas-espada", l);
                Language.Add(prefix + "PERFECT_PRIMARY_DESCRIPTION",
                    $"Cuatro barridos de sus alas-espada, hasta {MadaraStaticValues.perfectReach:0} m a tu "
                    + $"alrededor: <style=cIsDamage>{P(MadaraStaticValues.perfectDamage[0])}%</style>, "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.perfectDamage[1])}%</style>, "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.perfectDamage[2])}%</style> y "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.perfectDamage[3])}%</style>.", l);

                Language.Add(prefix + "PERFECT_SECONDARY_NAME", "Susanoo Perfecto: magatama gigantes", l);
                Language.Add(prefix + "PERFECT_SECONDARY_DESCRIPTION",
                    $"Lanza {MadaraStaticValues.bigMagatamaCount} <style=cIsDamage>magatama</style> enormes: "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.bigMagatamaDamage)}%</style> cada uno en "
                    + $"{MadaraStaticValues.bigMagatamaRadius:0} m. También en el aire.", l);

                Language.Add(prefix + "PERFECT_UTILITY_NAME", "Susanoo Perfecto: vuelo", l);
                Language.Add(prefix + "PERFECT_UTILITY_DESCRIPTION",
                    $"<style=cIsUtility>Sale hacia delante ya volando</style>, lanzando lejos todo lo que tiene "
                    + $"alrededor (<style=cIsDamage>{P(MadaraStaticValues.takeoffDamage)}%</style>), y "
                    + $"<style=cIsUtility>vuela</style> {MadaraStaticValues.flightTime:0} s hacia donde "
                    + $"apuntas (Saltar sube). Úsala otra vez para bajar.", l);

                Language.Add(prefix + "PERFECT_SPECIAL_NAME", "Corte que parte montañas", l);
                // This is the last Spanish text. The loop then moves on to the next code in
                // spanishLanguages and adds every key again.
                Language.Add(prefix + "PERFECT_SPECIAL_DESCRIPTION",
                    $"Su chakra se alza en una hoja de luz y un corte recorre el suelo en línea recta, "
                    + $"rajándolo {MadaraStaticValues.cutLength:0} m: "
                    + $"<style=cIsDamage>{P(MadaraStaticValues.cutDamage)}%</style> a todo lo que encuentra, y "
                    + $"la tierra estalla tras él. "
                    + $"Apuntando hacia arriba o en el aire, su <style=cIsDamage>media luna vuela hacia donde "
                    + $"apuntes</style> y corta todo lo que atraviesa. Tu <style=cIsDamage>Danza</style> se "
                    + $"guarda para el Tengai Shinsei.", l);
            }
        }

        /// <summary>
        /// Every code listed here gets the full Spanish set, and adding a code needs no other
        /// change. An empty array would leave Spanish with no tokens while English stays as it is.
        /// A duplicate code would call Language.Add twice with the same key and code.
        /// </summary>
        static readonly string[] spanishLanguages = { "es-419", "es-ES" };
    }
}
