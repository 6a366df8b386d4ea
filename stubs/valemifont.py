#!/usr/bin/python3
# Stand-in for the formula font "Mathematical Pi 4", which can't be had. The formulas draw their
# operators under the codes '1' to '5' of that font (boks/valem/VELM_RK.cs): '+' as '1', '-' as
# '2', '*' as '3', '/' as '4' and '=' as '5'. This makes valemifont.ttf from DejaVu Sans
# (fonts-dejavu-core), keeping only the glyphs of + − ⋅ / = and putting them under '1' to '5'.
# A changed copy of the font must have a name of its own (its licence, kept in the file): the
# family is "EvtaRix Tehted". Made with Debian's python3-fonttools:
#   /usr/bin/python3 stubs/valemifont.py
import os
from fontTools import subset
from fontTools.ttLib import TTFont

ALLIKAS = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"
TEHTED = {"1": 0x2B, "2": 0x2212, "3": 0x22C5, "4": 0x2F, "5": 0x3D}
PERE = "EvtaRix Tehted"

font = TTFont(ALLIKAS)
valikud = subset.Options()
valikud.name_IDs = ["*"]
valikud.name_languages = ["*"]
valikud.notdef_outline = True
alamhulk = subset.Subsetter(valikud)
alamhulk.populate(unicodes=TEHTED.values())
alamhulk.subset(font)

glüüfid = font.getBestCmap()
for tabel in font["cmap"].tables:
    tabel.cmap = {ord(märk): glüüfid[kood] for märk, kood in TEHTED.items()}
for kirje in font["name"].names:
    if kirje.nameID in (1, 3, 4, 16):
        kirje.string = PERE
    elif kirje.nameID == 6:
        kirje.string = PERE.replace(" ", "")
font.save(os.path.join(os.path.dirname(os.path.abspath(__file__)), "valemifont.ttf"))
