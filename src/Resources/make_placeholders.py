#!/usr/bin/env python3
# The art and sound written here are blank placeholders: fully transparent PNGs and silent WAVs.
"""Writes the placeholder images and sounds under src/Resources (standard library only).

A sprite sheet is a horizontal strip of square cells, each cell one pixel (width = cells,
height = 1); the Resources stand-in slices it left to right. Running the script again
rewrites the same bytes, so it is idempotent.
"""
import os
import struct
import zlib

ROOT = os.path.dirname(os.path.abspath(__file__))

CHARACTERS = ["Itiro", "Misa", "Santa", "Mutugi", "Yuzuru", "Soneko", "Thomas"]
# Backgrounds and stills named by the story scripts in Text/TalkPart.
BACKGROUNDS = ["classroom", "clubroom", "gym", "hallway", "park", "rooftop", "street"]
STILLS = ["cards", "poster", "sky", "trophy"]
BGM = ["GAMEPART", "TALKPART"]
SE = ["DECISION", "CANCEL", "GAMEPART_CHOICE", "CUTIN", "ONCARD", "PLAYCARD", "GETCARD",
      "PLAYTRUMP", "RESULT", "CUTIN2", "LOSE"]


def images():
    """(path without extension, number of cells) for every sprite the scripts load."""
    out = [("Image/Card/card", 54),  # suit*13 + rank-1 (Spade, Club, Dia, Heart), 52 Joker, 53 back
           ("Image/Movie", len(CHARACTERS) + 1),
           ("Image/UI/suit", 4), ("Image/UI/suit_w", 4),
           ("Image/UI/napoleon_win", 1), ("Image/UI/rengou_win", 1),
           ("Image/etc/tap_anime", 2)]
    for name in ["odoroki", "kanasii", "yorokobi", "playerwaku-n", "playerwaku-r",
                 "cpuwaku-n", "cpuwaku-r"]:
        out.append(("Image/Main/UI/" + name, 1))
    for c in CHARACTERS:
        out.append(("Image/Talk/Character/Face/" + c, 5))  # Neutral Smile Angry Surprise Amaze
        out.append(("Image/Talk/Character/Body/" + c, 1))
        out.append(("Image/Main/GameTalk/" + c, 1))
        out.append(("Image/Main/CutIn/" + c, 1))
    out += [("Image/Talk/BG/" + b, 1) for b in BACKGROUNDS]
    out += [("Image/Talk/Still/" + s, 1) for s in STILLS]
    return out


def png(width, height):
    """A fully transparent 8-bit RGBA PNG."""
    def chunk(kind, data):
        body = kind + data
        return struct.pack(">I", len(data)) + body + struct.pack(">I", zlib.crc32(body) & 0xffffffff)
    raw = b"".join(b"\x00" + b"\x00\x00\x00\x00" * width for _ in range(height))
    return (b"\x89PNG\r\n\x1a\n"
            + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 6, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(raw, 9))
            + chunk(b"IEND", b""))


def wav(samples=8, rate=8000):
    """A silent mono 16-bit PCM WAV of a few samples."""
    data = b"\x00\x00" * samples
    fmt = struct.pack("<HHIIHH", 1, 1, rate, rate * 2, 2, 16)
    body = b"WAVE" + b"fmt " + struct.pack("<I", len(fmt)) + fmt + b"data" + struct.pack("<I", len(data)) + data
    return b"RIFF" + struct.pack("<I", len(body)) + body


def put(rel, data):
    path = os.path.join(ROOT, rel)
    os.makedirs(os.path.dirname(path), exist_ok=True)
    if os.path.isfile(path):
        with open(path, "rb") as f:
            if f.read() == data:
                return False
    with open(path, "wb") as f:
        f.write(data)
    return True


def main():
    written = 0
    for rel, cells in images():
        written += put(rel + ".png", png(cells, 1))
    for name in BGM:
        written += put("Sound/BGM/" + name + ".wav", wav())
    for name in SE:
        written += put("Sound/SE/" + name + ".wav", wav())
    print("placeholders: %d written, %d images, %d sounds"
          % (written, len(images()), len(BGM) + len(SE)))


if __name__ == "__main__":
    main()
